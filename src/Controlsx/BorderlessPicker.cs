/*
 * A Picker subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace MELVILIN.Controlsx
{
    public class BorderlessPicker : Picker
    {
    }
}
