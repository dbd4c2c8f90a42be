using System.Collections.Generic;

/// <summary>
/// A chapter belongs to the location named by locationId and is sorted by order within it.
/// </summary>
public class MissionChapterPrototype : BaseConditionalPrototype
{
    public string id;
    public string locationId;
    public string title;
    public string lockText;
    public string image;
    public int order;
    public MissionType missionType;
    /// <summary>
    /// Only used by crossroad missions; other missions can leave it empty.
    /// </summary>
    public string linkedLocation; // if this is a crossroad mission we'll need to know what location we go to when this mission completes

    //conditions are on BaseConditionalPrototype
    public List<MissionOperationPrototype> operations = new List<MissionOperationPrototype>();
}
