using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.AsyncMethods
{
    /// <summary>
    /// Runs queued actions one after another on a worker thread; each action receives the
    /// parameters queued with it.
    /// </summary>
    [InheritedExport]
    public interface IThreadManager
    {
        void Enqueue(Action<object, object> action);
        void Enqueue(Action<object, object> action, object parameter);
        void Enqueue(Action<object, object> action, object parameter1, object parameter2);
    }
}
