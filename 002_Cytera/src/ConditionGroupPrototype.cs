/*
 * Holds a group of condition prototypes with its lock type, lock text and countdown flag.
 */
using System.Collections.Generic;

public class ConditionGroupPrototype
{
    public string id;
    public LockType lockType;
    public string lockText;
    public bool showCountdown;

    public List<ConditionPrototype> conditions = new List<ConditionPrototype>();
}
