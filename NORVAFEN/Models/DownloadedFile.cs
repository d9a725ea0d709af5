/*
 * Links a numeric id to the stored location text of a downloaded file.
 */
namespace NORVAFEN.Models
{
    public class DownloadedFile
    {
        public int Id { get; set; }
        public string Location { get; set; }
    }
}
