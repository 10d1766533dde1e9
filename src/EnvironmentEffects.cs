/*
 * Turns on the effect object whose name matches the requested EffectName and turns every other
 * listed effect off. A name with no entry leaves all of them off, and null entries or objects are
 * skipped.
 */
using UnityEngine;

public class EnvironmentEffects : MonoBehaviour
{
    public enum EffectName
    {
        NONE,
        RAIN,
        RAIN_STORM,
        SNOW,
        SNOW_STORM,
        AMBER,
        AURA,
        BUBBLES
    }

    [System.Serializable]
    public class Effect
    {
        public EffectName name;
        public GameObject obj;
    }
    
    [SerializeField]
    public Effect[] effects;

    public void ShowEffect(EffectName name)
    {
        foreach(var e in effects)
        {
            if (e == null
                || e.obj == null)
            {
                continue;
            }
            e.obj.SetActive(e.name == name);   
        }       
    } 
}
