/*
 * Enumerates six named targets, numbered zero to five in declaration order.
 */
namespace SrNet
{
    public enum Target
    {
        All,
        AllSaved,
        Others,
        OthersSaved,
        Host,
        Broadcast
    }
}
