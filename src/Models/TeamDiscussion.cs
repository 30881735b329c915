/*
 * Declares TeamDiscussion, an internal class with no members.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELVILIN.Models
{
    class TeamDiscussion
    {
    }


}
