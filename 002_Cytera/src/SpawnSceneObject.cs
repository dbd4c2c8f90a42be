/*
 * Loads a prefab by Resources path at execute time and instantiates it at a transform's position
 * plus an offset, using that transform's rotation. The instance is named by id, and the
 * instruction completes immediately.
 */
using System;
using UnityEngine;

public class SpawnSceneObject : AbstractInstruction
{
    public SpawnSceneObject(Transform location, string prefabName, string id, Vector3 objectOffset)
    {
        locationTransform = location;
        this.prefabName = prefabName;
        this.id = id;
        this.objectOffset = objectOffset;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        //load prefab
        UnityEngine.Object prefab = Resources.Load(prefabName);
        if (prefab == null)
        {
            FatalError("SpawnSceneObject references a non-existing prefab: " + prefabName);
            return;
        }

        Transform tBase = locationTransform;
        // The offset is added in world axes, so it ignores the location's rotation.
        GameObject newSceneObject = GameObject.Instantiate(prefab, tBase.position + objectOffset, tBase.rotation) as GameObject;
        newSceneObject.name = id;
    }

    public override void Update()
    {
    }

    private Transform locationTransform;
    private string prefabName;
    private string id;
    private Vector3 objectOffset;
}
