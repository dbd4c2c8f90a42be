/// <summary>
/// Collects the string keys for tunable game properties as compile-time constants, so callers can
/// use a checked identifier instead of repeating a literal. Every value is exactly the text of its
/// own identifier, so renaming a constant with refactoring tools leaves the key text unchanged,
/// while editing a value changes the text that gets looked up. The class holds no state or logic.
/// </summary>
public class PropConstants
{
	public const string JsonBuildNumber = "JsonBuildNumber";

	public const string MOTDIntervalSecs = "MOTDIntervalSecs";

	public const string MOTDReshowSecs = "MOTDReshowSecs";

	/// <summary>
	/// Keys that start with Enabled are spread through the list rather than kept in one block; the
	/// prefix is only part of the name, and nothing here types their values.
	/// </summary>
	public const string EnabledRewardWeighting = "EnabledRewardWeighting";

	public const string EnabledPromotePaythrough = "EnabledPromotePaythrough";

	public const string EnabledGemsImpulseBuy = "EnabledGemsImpulseBuy";

	public const string EnabledTapjoyTabbedButton = "EnabledTapjoyTabbedButton";

	public const string WeightedRewardCounterOffset = "WeightedRewardCounterOffset";

	public const string ForceLowQualityOnAcceptable = "ForceLowQualityOnAcceptable";

	public const string ForcePerformanceTest = "ForcePerformanceTest";

	/// <summary>
	/// The three treasure modifiers form an Easy, Medium and Hard set with one key per level, so
	/// adding a level needs a new constant.
	/// </summary>
	public const string EasyTreasureRangeModifier = "EasyTreasureRangeModifier";

	public const string MediumTreasureRangeModifier = "MediumTreasureRangeModifier";

	public const string HardTreasureRangeModifier = "HardTreasureRangeModifier";

	/// <summary>
	/// This Currency key is paired with a Cost key of the same prefix, as are MissionContinue and
	/// the slot expansions below; the two are separate entries, and nothing ties them together.
	/// </summary>
	public const string EnergyRefillCurrency = "EnergyRefillCurrency";

	public const string EnergyRefillCost = "EnergyRefillCost";

	public const string EnergyUpdateTimeSecs = "EnergyUpdateTimeSecs";

	public const string MissionDeductEnergyOnStart = "MissionDeductEnergyOnStart";

	public const string MissionContinueCurrency = "MissionContinueCurrency";

	public const string MissionContinueCost = "MissionContinueCost";

	public const string TrainingMatchingCardBonus = "TrainingMatchingCardBonus";

	public const string TrainingMatchingTagBonus = "TrainingMatchingTagBonus";

	/// <summary>
	/// Combo bonuses use one key per combo size from 3 to 5, with the size written into the key
	/// text rather than passed as a parameter.
	/// </summary>
	public const string TrainingComboBonus3 = "TrainingComboBonus3";

	public const string TrainingComboBonus4 = "TrainingComboBonus4";

	public const string TrainingComboBonus5 = "TrainingComboBonus5";

	public const string OvertapMaxLevel = "OvertapMaxLevel";

	public const string DefaultMissingPvPEnemy = "DefaultMissingPvPEnemy";

	public const string DefaultMissingPvPEnemyLevel = "DefaultMissingPvPEnemyLevel";

	public const string PVPScriptedMissionThreshold = "PVPScriptedMissionThreshold";

	public const string PVPMatchNPCThreshold = "PVPMatchNPCThreshold";

	/// <summary>
	/// Some key names end in Days, Secs, Duration or WaitTime, but only the key text lives here, so
	/// the unit is whatever the reading code assumes.
	/// </summary>
	public const string PVPInactivityThresholdDays = "PVPInactivityThresholdDays";

	public const string PVPMaxArenaBattles = "PVPMaxArenaBattles";

	public const string PVPWinReward = "PVPWinReward";

	public const string PVPEnergyCost = "PVPEnergyCost";

	public const string PVPEnergyCostRevenge = "PVPEnergyCostRevenge";

	public const string PVPStartElo = "PVPStartElo";

	public const string PVPBaseKValue = "PVPBaseKValue";

	public const string PVPBattlesHistorySize = "PVPBattlesHistorySize";

	public const string PVPGlobalLeaderboardDisplaySize = "PVPGlobalLeaderboardDisplaySize";

	public const string PVPMinFakePvpMoney = "PVPMinFakePvpMoney";

	public const string PVPMaxFakePvpMoney = "PVPMaxFakePvpMoney";

	public const string WandererHelperBonus = "WandererHelperBonus";

	public const string WandererPlayerBonus = "WandererPlayerBonus";

	public const string PlayerLevelEL = "PlayerLevelEL";

	public const string PlayerELRatio = "PlayerELRatio";

	public const string FriendHelperBonus = "FriendHelperBonus";

	public const string FriendPlayerBonus = "FriendPlayerBonus";

	public const string WandererHeroList = "WandererHeroList";

	public const string WandererHeroSwapChance = "WandererHeroSwapChance";

	public const string HighValueTargetMultiplier = "HighValueTargetMultiplier";

	public const string DefaultMissingPack = "DefaultMissingPack";

	public const string DefaultMissingPart = "DefaultMissingPart";

	public const string DefaultMissingCard = "DefaultMissingCard";

	/// <summary>
	/// Part and card storage share one five-key layout: CapMultiplier, then expansion Currency,
	/// Cost, Amount and Cap; keeping the two sets parallel means adding any new key to both.
	/// </summary>
	public const string PartCapMultiplier = "PartCapMultiplier";

	public const string PartSlotExpansionCurrency = "PartSlotExpansionCurrency";

	public const string PartSlotExpansionCost = "PartSlotExpansionCost";

	public const string PartSlotExpansionAmount = "PartSlotExpansionAmount";

	public const string PartSlotExpansionCap = "PartSlotExpansionCap";

	public const string CardCapMultiplier = "CardCapMultiplier";

	public const string CardSlotExpansionCurrency = "CardSlotExpansionCurrency";

	public const string CardSlotExpansionCost = "CardSlotExpansionCost";

	public const string CardSlotExpansionAmount = "CardSlotExpansionAmount";

	public const string CardSlotExpansionCap = "CardSlotExpansionCap";

	/// <summary>
	/// There is one rate-app key for each store platform: iOS, Android, Amazon and Windows.
	/// </summary>
	public const string RateAppIOS = "RateAppIOS";

	public const string RateAppAndroid = "RateAppAndroid";

	public const string RateAppAmazon = "RateAppAmazon";

	public const string RateAppWindows = "RateAppWindows";

	public const string EnabledBackgroundPreload = "EnabledBackgroundPreload";

	public const string URLVisit = "URLVisit";

	public const string URLSupport = "URLSupport";

	/// <summary>
	/// Helper limits come as Min and Max pairs for rank and EL; this class does not check that each
	/// Min is below its Max.
	/// </summary>
	public const string MinHelperRank = "MinHelperRank";

	public const string MaxHelperRank = "MaxHelperRank";

	public const string MinHelperEL = "MinHelperEL";

	public const string MaxHelperEL = "MaxHelperEL";

	public const string EnabledHelpers = "EnabledHelpers";

	public const string DifferentWorldMessageDuration = "DifferentWorldMessageDuration";

	public const string PVPMatchType = "PVPMatchType";

	public const string MemoryWarningDialogEnabled = "MemoryWarningDialogEnabled";

	public const string MemoryWarningDialogWaitTime = "MemoryWarningDialogWaitTime";

	public const string MinimumPVPLevel = "MinimumPVPLevel";

	public const string EnabledAgeGate = "EnabledAgeGate";

	/// <summary>
	/// The order of the constants has no effect on their values, so a new key can go anywhere in
	/// the list.
	/// </summary>
	public const string EnabledAutoPopMissionHint = "EnabledAutoPopMissionHint";
}
