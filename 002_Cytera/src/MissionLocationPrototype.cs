/*
 * Plain data for one mission location: display fields, mission type, lock state, music and the
 * chapter prototypes it contains.
 */
using System.Collections.Generic;

public class MissionLocationPrototype
{
    public string id;
    public int order;
    public string title;
    public string image;
    public MissionType missionType;

    // Lock status
    public LockType lockType;
    public string lockText;
   
    public string music;
    public List<MissionChapterPrototype> chapters = new List<MissionChapterPrototype>();
}
