/*
 * Three tiers with implicit values 0 to 2 in declaration order, Gold first.
 */
namespace LORVAFEN.Views
{
    public enum PoolTier
    {
        Gold,
        Silver,
        Bronze
    }
}
