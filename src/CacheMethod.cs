/*
 * Names four caching choices: MaxCopies, LRU, All and None.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    enum CacheMethod
    {
        MaxCopies,
        LRU,
        All,
        None
    }
}
