/*
 * Static helpers that read an army GameObject's components: its current squad, its ArmyType, and
 * whether its AIActor is active. Each helper checks the component it needs with Assert.Test before
 * reading it.
 */
using Cytera.Core;
using UnityEngine;

public class ArmyUtils
{
    public static GameObject CurrentSquad(GameObject army)
    {
        ArmyComponent armyComp = army.GetComponent<ArmyComponent>();
        Assert.Test(armyComp != null, "Missing component");

        return armyComp.GetCurrentSquad();
    }

    public static bool IsArmyType(GameObject army, ArmyType armyType)
    {
        ArmyInfo armyInfo = army.GetComponent<ArmyInfo>();
        Assert.Test(armyInfo != null, "Missing component");
        
        return armyInfo.armyType == armyType;
    }

    public static ArmyType GetArmyType(GameObject army)
    {
        ArmyInfo armyInfo = army.GetComponent<ArmyInfo>();
        Assert.Test(armyInfo != null, "Missing component");

        return armyInfo.armyType;
    }

    public static bool AIEnabled(GameObject army)
    {
        AIActor actor = army.GetComponent<AIActor>();
        Assert.Test(actor != null, "Missing component");

        return actor.ActiveAI();
    }
}
