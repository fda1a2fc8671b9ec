// One competition's schedule is compeConfig (RoleDataMsg.cs); this name stands for it.
global using CompetitionConfig = compeConfig;
