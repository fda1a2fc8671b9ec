public class SellPropData
{
}
