/*
 * Declares a callback delegate whose methods receive the calling KRC and an integer filter index.
 */
namespace A
{

    public delegate void PRC(KRC caller, int filterIndex);
}
