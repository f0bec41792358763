/*
 * Declares a delegate type for any method that takes no arguments and returns nothing.
 */
namespace PRIRAVIO
{
    public delegate void TimeOutCallBack();
}
