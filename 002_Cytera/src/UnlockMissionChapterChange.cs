/*
 * Rewardable change that unlocks a mission chapter. ReadChange resolves the chapter from a reward
 * prototype's item key, executing unlocks that chapter through the mission manager, and the
 * display methods show it as a mission-unlock reward with the chapter's image. _missionChapter is
 * set only by ReadChange, so ReadChange must succeed before DoExecute, DoGenerateJson or any
 * display method is called.
 */
using System;
using Cytera.Core;

public class UnlockMissionChapterChange : IRewardablePlayerChange
{
    private MissionChapterInstance _missionChapter;

    public override bool DisplayableMissionReward 
    {
        get { return true; }
    }

    protected override void DoExecute()
    {
        GameManager.Player.MissionManager().UnlockChapter(_missionChapter);
    }

    protected override string JsonKey()
    {
        return "unlockMissionChapter";
    }

    protected override void DoGenerateJson()
    {
        dataNode["chapterPrototypeId"] = _missionChapter.Id;
    }

    /// <summary>
    /// Throws ApplicationException in three cases: a prototype that is not a
    /// ChangeAddItemPrototype, a null itemKey, or a key that names no chapter the mission manager
    /// can find.
    /// </summary>
    public override void ReadChange(ReadableChangePrototype changeProto, bool bombOnFailure = false)
    {
        ChangeAddItemPrototype typedProto = changeProto as ChangeAddItemPrototype;

        if (typedProto == null)
        {
            throw new ApplicationException("[UnlockMissionChapterChange] Invalid change proto supplied");
        }

        if (typedProto.itemKey == null)
        {
            throw new ApplicationException("[UnlockMissionChapterChange] Invalid change proto supplied, missing ChapterId");
        }

        _missionChapter = GameManager.Player.MissionManager().FindChapter(typedProto.itemKey);
        if (_missionChapter == null)
        {
            throw new ApplicationException("[UnlockMissionChapterChange] Invalid change proto supplied, could not find ChapterId " + typedProto.itemKey);
        }
    }

    public override int BaseRewardTier()
    {
        // The tier is fixed and does not depend on which chapter is unlocked.
        return 3;
    }

    //Display stuff
    public override string Title()
    {
        return GameManager.TextManager.GetTextByKeyWithReplacedToken("MISSION_UNLOCK", "MissionName", _missionChapter.Title);
    }

    public override string Description()
    {
        return Title();
    }

    public override bool HasSeen()
    {
        // Returns false, unlike the currency and capacity changes, which all return true.
        return false;
    }

    public override void ApplyToWidget(UIWidget widget)
    {
        UITexture texture = widget as UITexture;
        if (texture != null)
        {
            // Only UITexture widgets get the chapter image, and any other widget type is left
            // unchanged.
            NGUITextureUtils.ReplaceTexture(texture, new TextureResourceId(_missionChapter.UnlockImage, "MissionImages", TextureResourceId.Size.Normal, -1));
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("missionUnlock", this);
    }
}
