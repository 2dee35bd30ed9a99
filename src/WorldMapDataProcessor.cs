/*
 * Base component for step-by-step map generation. Initiate seeds UnityEngine.Random from the seed
 * string's hash, resets the step count and builds the first map through DoInitiate. Callers then
 * poll CanProcess and call Process, which replaces Current with the result of DoProcess, until
 * IsDone. A fresh rest Timer after each step spaces the steps out.
 */
using System;
using UnityEngine;

public abstract class WorldMapDataProcessor : MonoBehaviour
{
    private int currentIteration;

    private Timer rest;

    private WorldMapData _current;

    public WorldMapData Current
    {
        get
        {
            return this._current;
        }
    }
    
    protected abstract WorldMapData DoInitiate();
    protected abstract WorldMapData DoProcess(WorldMapData worldMapData);
    
    /// <summary>
    /// A float compared with the integer counter: 10.5 allows 11 steps.
    /// </summary>
    public float iterations = 10;
    public float iterationRestTime = 0.5f;

    public string statusText = "-";
    
    public void Initiate(string seed)
    {
        UnityEngine.Random.seed = seed.GetHashCode();
        this.currentIteration = 0;
	    this.rest = new Timer(this.iterationRestTime);
	    this._current = this.DoInitiate();
    }

    public bool CanProcess()
    {
        // False once done, or while rest converts to true.
        return !(this.IsDone() || this.rest);
    }
    
    public void Process()
    {
        this.currentIteration++;
        this.rest = new Timer(this.iterationRestTime);
        this._current = this.DoProcess(this._current);
    }

    public bool IsDone()
    {
        return this.currentIteration >= this.iterations;
    }

    /// <summary>
    /// Needs Initiate first, since rest is unset before that.
    /// </summary>
    public float GetRestProgress()
    {
        return this.rest.progress;
    }

    public string GetStatus()
    {
        return string.Format("{0} out of {1} iterations", this.currentIteration, this.iterations) +
               "\nStatus: " + this.statusText;
    }
}
