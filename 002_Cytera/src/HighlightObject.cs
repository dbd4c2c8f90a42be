/*
 * Spawns a highlight circle prefab at a furniture piece's position plus an offset, names it by id,
 * scales it uniformly, and picks its icon from a shared sprite strip. Execute plays an intro
 * animation and registers ProgressAnimation as the completion callback, so the looping animation
 * follows once the intro ends. The Animation found in Execute is kept in a field for that
 * callback. The instruction completes at once and does not wait for the animations.
 */
using System;
using UnityEngine;

public class HighlightObject : AbstractInstruction
{
    public enum HighlightIcon { Pickup = 0, Speak = 1, Use = 2, Touch = 3, Target = 4 }
    private const string HIGHLIGHT_PREFAB = "SceneElements/HighlightingCircleGroup";

    public HighlightObject(PlacedFurniture furni, Vector3 objectOffset, string id, HighlightIcon icon = HighlightIcon.Touch, float scale = 2.0f)
    {
        // Only the furniture's transform is kept, and its position is read in Execute, so moving
        // that furniture before Execute shifts where the highlight appears.
        locationTransform = furni.transform;
        this.objectOffset = objectOffset;
        this.id = id;
        this.icon = icon;
        this.scale = scale;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        //load prefab
        UnityEngine.Object prefab = Resources.Load(HIGHLIGHT_PREFAB);
        if (prefab == null)
        {
            FatalError("HighlightObject references a non-existing prefab: " + HIGHLIGHT_PREFAB);
            return;
        }

        Transform tBase = locationTransform;
        GameObject newHighlight = GameObject.Instantiate(prefab, tBase.position + objectOffset, tBase.rotation) as GameObject;
        newHighlight.name = id;
        newHighlight.transform.localScale = new Vector3(scale, scale, scale);

        anim = newHighlight.GetComponentInChildren<Animation>();

        anim.Play("HighlightingCircleIconShowTransparency");    //play the intro animation
                                                                //start the loop anim when the intro anim finishes
        anim.gameObject.AddComponent<AnimationComplete>().SetCallback(ProgressAnimation);

        Transform tIcon = newHighlight.transform.FindChild("HighlightingCircle/Icon");

        //create new material from sharedmaterial so all the highlighting circles don't share the same graphic
        Material newTexture = (Material)GameObject.Instantiate(tIcon.renderer.sharedMaterial);

        // For example, Target (4) gives an offset of 0.25, which is the fifth cell from the left.
        newTexture.mainTextureOffset = new Vector2((int)icon * 0.0625f, 0f);       //textures are 64px squares on a 1024px texture, so offset by 1/16th 

        tIcon.renderer.material = newTexture;

    }

    private void ProgressAnimation()
    {
        anim.Play("HighlightingCircleIconActiveLoopTransparency");
    }

    public override void Update()
    {
    }

    private Transform locationTransform;
    private Vector3 objectOffset;
    private string id;
    private Animation anim;
    private float scale;
    private HighlightIcon icon;
}
