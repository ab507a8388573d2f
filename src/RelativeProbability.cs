/*
 * Picks one id from a list of Probability entries, with a chance proportional to each entry's
 * current weight, skipping entries still under a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RelativeProbability
{
    private List<Probability> probabilities;

    public RelativeProbability(List<Probability> probs)
    {
        probabilities = probs;
    }

    public void AddProbability(Probability prob)
    {
        probabilities.Add(prob);
    }

    public Probability GetProbability(int index)
    {
        return probabilities.ElementAt(index);
    }

    public Probability GetProbabilityById(int id)
    {
        foreach (Probability prob in probabilities)
        {
            if (prob.id == id) { return prob; }
        }
        return probabilities.FirstOrDefault();
    }

    public int Test()
    {
        // Roulette draw: five weights of 0.5 sum to 2.5, so a rand of 1.2 passes 0.5 and 1.0, and
        // the third entry wins at 1.5.
        float rand = UnityEngine.Random.value * GetSum();
        float x = 0;
        foreach (Probability prob in probabilities)
        {
            x += prob.GetProbability();
            // A delayed entry still adds its weight to x, so a draw landing in its band goes to
            // the next undelayed entry. Only entries reached before the pick count their delay
            // down.
            if (prob.GetDelay() < 1)
            {
                if (x > rand)
                {
                    return prob.id;
                }
            } else
            {
                prob.ReduceDelay();
            }
        }

        // Returned when nothing is picked, for example when the list is empty or every entry is
        // delayed.
        return 10;
    }

    private float GetSum()
    {
        float sum = 0;
        foreach (Probability prob in probabilities)
        {
            sum += prob.GetProbability();
        }
        return sum;
    }

    public void IncrementAll()
    {
        foreach (Probability prob in probabilities)
        {
            prob.Increment();
        }
    }

    public void ResetAll()
    {
        foreach (Probability prob in probabilities)
        {
            prob.Reset();
        }
    }
}
