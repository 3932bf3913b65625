/*
 * Runs a progressive command and returns the command's result.
 */
using System.Windows.Forms;

namespace GraphLib
{
    public interface ProgressiveCommandExecuter
    {
        T executeProgrssiveCommand<T>(ProgressiveCommand<T> command);
    }
}
