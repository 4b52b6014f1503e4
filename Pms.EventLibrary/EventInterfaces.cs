/*
 * Contract of two parameterless void methods, Initial and Dispose.
 */
namespace Pms.EventLibrary
{
    public interface IPmsEvent
    {
        void Dispose();
        void Initial();
    }
}
