/*
 * Card instance for non-player cards, built from a prototype at a chosen class level. When no id
 * is given, it takes one from a static counter that starts at int.MinValue and is shared by all
 * instances. Portrait loading falls back to a built-in "not found" texture if the load fails.
 */
using UnityEngine;

public class NPCCardInstance : BaseCardInstance
{

    public static int _nextId = int.MinValue;

    /// <summary>
    /// SetLevel runs before the id check. Only -1 draws an id from the counter; any other id passed
    /// in is used as given.
    /// </summary>
    public NPCCardInstance(CardPrototype prototype, int level = 1, int id = -1) : base(prototype, id)
    {
        SetLevel(level);
        
        if (id == -1)
        {
            _id = _nextId++;
        }
    }

    public void SetLevel(int level)
    {
        // An unknown level is logged and replaced by the first entry of levels, so that list must
        // not be empty.
        _classLevel = _class.levels.Find(obj => obj.level == level);
        if (_classLevel == null)
        {
            Cytera.Core.GameLog.LogAlways("[NPCCardInstance] Set " + GetName() + " to invalid level " + level + ": resetting to level 1");
            _classLevel = _class.levels[0];
        }
    }

    public override Cytera.Core.TextureResourceSwapper ApplyToTexture(UITexture tex, Cytera.Core.TextureResourceId.Size size)
    {
        // The texture is cleared first so a card with no portrait shows no stale image; the method
        // then returns null.
        tex.mainTexture = null;

        if (!string.IsNullOrEmpty(_prototype.portraitImg))
        {
            return NGUITextureUtils.ReplaceTexture(tex, new Cytera.Core.TextureResourceId(_prototype.portraitImg, "Portraits", size)).WithErrorHandler
            (
                (id, errorMSG, timedOut, ex) =>
                {
                    // The error callback may run after the texture is gone, hence the null check.
                    if (tex != null)
                    {
                        tex.mainTexture = (Texture)Resources.Load("UI/CardNotFound");
                    }
                    Cytera.Core.GameLog.LogAlways("[NPCCardInstance] Could not load portrait image: " + errorMSG);
                }
            );
        }

        return null;
    }
}
