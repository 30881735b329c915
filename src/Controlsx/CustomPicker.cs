/*
 * A DatePicker subclass that adds no members of its own.
 */
namespace MELVILIN.Controlsx
{
    public class CustomPicker : Xamarin.Forms.DatePicker
    {
    }
}
