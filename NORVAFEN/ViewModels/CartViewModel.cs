/*
 * Holds a count for binding. Setting Count raises change notices for Count and for
 * IsCountervisible, which is derived from it and is true only while Count is above zero: false at
 * 0, true at 3.
 */
using System.Runtime.Serialization;

namespace NORVAFEN.ViewModels
{
    public class CartViewModel : BaseViewModel
    {
        public CartViewModel()
        {
        }

        int count;

        [DataMember(Name = "IsCountervisible", EmitDefaultValue = false)]
        public bool IsCountervisible => Count > 0;

        [DataMember(Name = "Count", EmitDefaultValue = false)]
        public int Count
        {
            get { return count; }
            set
            {
                count = value;
                OnPropertychnaged(nameof(Count));
                OnPropertychnaged(nameof(IsCountervisible));
            }
        }
    }
}
