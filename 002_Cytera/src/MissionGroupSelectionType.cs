global using MissionGroupSelectionType = MissionSelectionType;
