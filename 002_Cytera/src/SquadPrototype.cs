/// <summary>
/// An enemy or opponent squad; empty slots are null.
/// </summary>
public class SquadPrototype
{
    public string id;
    public int baseEL;
    public SquadCardPrototype[] slots = new SquadCardPrototype[BattleConstants.MAX_SQUAD_SIZE];

    public int FilledSlots()
    {
        int count = 0;
        foreach (SquadCardPrototype card in slots)
        {
            if (card != null)
            {
                count++;
            }
        }
        return count;
    }
}
