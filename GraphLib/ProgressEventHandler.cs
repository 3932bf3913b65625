/*
 * Callback signature for progress notifications, taking a sender and ProgressEventArgs.
 */
namespace GraphLib
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
