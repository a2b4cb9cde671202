public enum SpecialShotType
{
    EnergyShot,
    EagleShot,
    DrillShot,
    PerfectRicochetShot,
    PowerShot,
    DragonShot,
    DancingDragonShot
}
