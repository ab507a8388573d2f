/*
 * Holds one weighted outcome identified by id, with an optional per-test increment and an initial
 * delay. RelativeProbability reads prob and delay to draw among several entries, and Test can also
 * be used alone as a yes/no chance.
 */
using System;
using UnityEngine;

public class Probability
{
    public int id;
    private bool probable;
    private bool incrementable;
    private float increment;
    public float prob;
    private float initProb;
    private int delay;
    private int initDelay;

    public Probability(int id)
    {
        this.id = id;
        this.prob = this.initProb = 0;
    }

    public Probability(int id, float prob)
    {
        this.id = id;
        this.prob = this.initProb = prob;
    }

    public Probability(int id, float prob, float increment)
    {
        this.id = id;
        this.prob = this.initProb = prob;
        this.increment = increment;
        this.incrementable = true;
    }

    public Probability(int id, float prob, float increment, int delay)
    {
        this.id = id;
        this.prob = this.initProb = prob;
        this.increment = increment;
        this.incrementable = true;
        this.delay = this.initDelay = delay;
    }

    // returns true if the random value is equal or less than the defined chance
    public bool Test(float max = 1.0f)
    {
        // While a delay remains, each call only counts it down and returns false, leaving Probable
        // unchanged.
        if (delay > 0)
        {
            ReduceDelay();
            return false;
        }
        float rand = UnityEngine.Random.value;
        // Random.value lies in 0..1, so a prob/max at or above 1 always passes. For example, prob
        // 0.3 with increment 0.1 passes 30% of the time on the first call, then 40% on the next.
        if (prob / max > rand || prob / max >= 1.0f)
        {
            probable = true;
        }
        else
        {
            probable = false;
        }
        Increment();
        return probable;
    }

    public void Increment()
    {
        if (incrementable)
        {
            prob += increment;
        }
    }

    public void ReduceDelay()
    {
        delay--;
    }

    public bool Probable()
    {
        return probable;
    }

    public void Reset()
    {
        // Restores both the initial delay and the initial weight given to the constructor.
        ResetDelay();
        ResetProbability();
    }

    public void ResetDelay()
    {
        delay = initDelay;
    }

    public void ResetProbability()
    {
        prob = initProb;
    }

    public float GetProbability()
    {
        return prob;
    }

    public int GetDelay()
    {
        return delay;
    }
}
