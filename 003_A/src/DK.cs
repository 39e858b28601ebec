/*
 * Declares an event-handler-shaped delegate whose methods receive a sender object and a BK
 * instance.
 */
namespace A
{
    public delegate void DK(object sender, BK e);
}
