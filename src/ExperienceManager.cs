/*
 * Singleton-derived class whose constructor, Start, Run and ExperienceCalculator all have empty
 * bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExperienceManager : Singleton<ExperienceManager> {

    public ExperienceManager()
    {

    }
    
    public void Start()
    {
        
    }

    public void Run()
    {
        
    }
    
    public void ExperienceCalculator()
    {
        
    }
}
