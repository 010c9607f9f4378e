/*
 * Declares the random-bet levels: full, partial or none.
 */
namespace Aptitude
{
    public enum RandomBet { FULL, PARTIAL, NONE };
}
