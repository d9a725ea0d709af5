/*
 * Holds one enrollable course row with a chosen month and amount, and reports selection changes to
 * the shared EnrollVM. Picking a non-empty Month marks the row checked. A real change of IsChecked
 * on a row with a nonzero Id calls EnrollVM.Instance.CourseSelected before raising the change
 * notification.
 */
namespace NORVAFEN.Models
{
    using NORVAFEN.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EnrollTemp : BaseViewModel
    {
        public EnrollTemp()
        {
        }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }

        string month;
        [DataMember(Name = "Month", EmitDefaultValue = false)]
        public string Month
        {
            get
            {
                return month;
            }
            set
            {
                // Null or empty months are ignored, so clearing the month neither resets it nor
                // unchecks the row.
                if (!string.IsNullOrEmpty(value))
                {
                    month = value;
                    OnPropertychnaged("Month");
                    IsChecked = true;
                }
            }
        }

        [DataMember(Name = "Amount", EmitDefaultValue = false)]
        public double? Amount { get; set; }
        bool bVVisible = true;
        [DataMember(Name = "BVVisible", EmitDefaultValue = false)]
        public bool BVVisible { get {
                return bVVisible;
            }
            set {
                bVVisible = value;
                OnPropertychnaged("BVVisible");
            } }

        [DataMember(Name = "Months", EmitDefaultValue = false)]
        public List<string> Months
        {
            get
            {
                // The list is rebuilt on every read, so it follows the current date.
                return GetMonths();
            }
        }
        bool isChecked;
        [DataMember(Name = "IsChecked", EmitDefaultValue = false)]
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // A row with Id 0 never becomes checked, and setting the current value again does
                // nothing.
                if (isChecked != value && Id != 0)
                {
                    isChecked = value;
                    EnrollVM.Instance.CourseSelected(this);
                    OnPropertychnaged("IsChecked");
                }
            }
        }

        [DataMember(Name = "IsChecked", EmitDefaultValue = false)]
        public bool IsRequestedEnroll { get; set; }

        private List<string> GetMonths()
        {
            List<string> monthsList = new List<string>();
            for (int i = 0; i < 7; i++)
            {
                // This gives seven entries: the current month and the six after it, each formatted
                // as the full month name and four-digit year in the current culture.
                monthsList.Add(DateTime.Now.AddMonths(i).ToString("MMMM yyyy"));
            }
            return monthsList;
        }
    }
}
