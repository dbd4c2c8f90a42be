/*
 * Instantiates the in-game card panel prefab at a location's position and rotation and puts the
 * given texture on its first UITexture. It scales that texture by the scale's x and y, names the
 * panel by id and moves it by offset. The instruction completes immediately.
 */
using UnityEngine;

public class SpawnCard : AbstractInstruction
{
    public SpawnCard(Texture cardTexture, Transform location, Vector3 offset, Vector2 scale, string id)
    {
        this.cardTexture = cardTexture;
        this.location = location;
        this.offset = offset;
        this.scale = scale;
        this.id = id;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        //load prefab
        GameObject prefab = Resources.Load("SceneElements/InGameCardPanel") as GameObject;
        if (prefab == null)
        {
            FatalError("SpawnCard references a non-existing prefab: " + "InGameCardPanel");
            return;
        }

        GameObject newCardPanel = Object.Instantiate(prefab, location.transform.position, location.transform.rotation) as GameObject;

        UITexture tex = newCardPanel.GetComponentInChildren<UITexture>();
        tex.mainTexture = cardTexture;
        tex.transform.localScale = new Vector3(scale.x, scale.y, 1);

        newCardPanel.name = id;

        // Translate uses local space by default, so the offset follows the panel's rotation rather
        // than the world axes.
        newCardPanel.transform.Translate(offset);
    }

    public override void Update()
    {
    }

    private Texture cardTexture;
    private Transform location;
    private Vector3 offset;
    private Vector2 scale;
    private string id;
}
