public enum BatteryEffectType
{
}
