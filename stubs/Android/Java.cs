// Stand-in for Java.Interop's Java.Lang types: the base of Java objects, Thread's uncaught-exception handler and Throwable.
namespace Java.Lang
{
    public class Object
    {
    }

    public class Throwable : System.Exception
    {
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
