/*
 * Carries a civil ID and a date range, all held as unparsed strings.
 */
namespace MELVILIN.Models.DTO
{
    public class AttendanceInput
    {
        public string CivilID { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }

    }
}
