/*
 * A prototype with an id and a list of squad ids.
 */
using System.Collections.Generic;

public class SquadPoolPrototype
{
    public string id;
    public List<string> squads = new List<string>();
}
