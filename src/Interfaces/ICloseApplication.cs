/*
 * Declares one method, closeApplication, taking no arguments and returning nothing.
 */
namespace MELVILIN.Interfaces
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
