/*
 * Page that exposes changes to its search text as an event carrying the new text.
 */
using System;

namespace NORVAFEN.Interfaces
{
    public interface ISearchPage
    {
        event EventHandler<string> SearchBarTextChanged;
        void OnSearchBarTextChanged(string text);
    }
}
