/*
 * Declares a single parameterless call that aborts all motion.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IMotionManager
    {
        void AbortAllMotion();
    }
}
