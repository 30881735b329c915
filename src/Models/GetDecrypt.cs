/*
 * Declares an internal class, GetDecrypt, that has no members at all.
 */
namespace MELVILIN.Models
{
    class GetDecrypt
    {
    }
}
