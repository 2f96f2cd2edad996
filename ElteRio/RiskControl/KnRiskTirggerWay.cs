/*
 * Enumerates the two risk trigger cases, Loss (0) and Profit (1).
 */
namespace ElteRio.RiskControl
{
    public enum KnRiskTirggerWay
    {
        Loss,
        Profit,
    }
}
