/*
 * Platform hook that opens a document given by its URL.
 */
namespace NORVAFEN.Interfaces
{
    public interface IDocumentView
    {
        void ViewDocument(string url);
    }
}
