/*
 * Fetches and saves some stored data, with no parameters either way.
 */
namespace NORVAFEN.Interfaces
{
    public interface IStorage
    {
        string GetData();
        void SaveData();
    }
}
