// Stand-in for the Java runtime's Runnable wrapper of an Action, so the project builds and runs off Android.
using System;

namespace Java.Lang
{
    public sealed class Runnable : Object, IRunnable
    {
        private readonly Action handler;

        public Runnable(Action handler)
        {
            this.handler = handler;
        }

        public void Run()
        {
            handler();
        }
    }
}
