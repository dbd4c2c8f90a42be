/*
 * Destroys a scene object found by name, first removing its points of interest from the level's
 * list. It completes even when the name is not found.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;

public class DestroySceneObject : AbstractInstruction
{
    private Level level;
    private string id;

    public DestroySceneObject(Level level, string id)
    {
        this.level = level;
        this.id = id;
    }
    
    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        
        GameObject go = GameObject.Find(id);
        if (go == null)
        {
            FatalError("DestroySceneObject references a non-existing id: " + id);
            return;
        }
        
        // remove any POIs in the object.
        PointOfInterest[] pois = go.GetComponentsInChildren<PointOfInterest>();   
        
        // Done before destruction so poiList keeps no entries for components that DestroyImmediate
        // is about to remove.
        foreach (PointOfInterest poi in pois)
        {
            level.poiList.Remove(poi);
        }

        Object.DestroyImmediate(go);
    }

    
    
    public override void Update()
    {
    }
}
