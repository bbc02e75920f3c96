namespace XnaLibrary
{
    /// <summary>
    /// What a zone's base area holds. Beacon: the aliens' beacon or the cavemen's fire, built by
    /// whoever takes the zone. Elder: the elder's hut; he hides in it until the cavemen hold the
    /// zone. LandMine and Stun: alien defences that hurt cavemen while the aliens lead the zone.
    /// </summary>
    public enum Base
    {
        Beacon,
        Elder,
        LandMine,
        Stun
    }
}
