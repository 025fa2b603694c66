/// <summary>
/// Purchase states are purchased at 0, canceled at 1 and refunded at 2, so the default value is
/// PURCHASED.
/// </summary>
public enum GooglePurchaseState
{
  PURCHASED   = 0,
  CANCELED    = 1,
  REFUNDED    = 2
}
