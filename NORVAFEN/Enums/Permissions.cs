namespace NORVAFEN
{
    // In NORVAFEN rather than NORVAFEN.Enums: Util.cs imports both NORVAFEN.Enums and
    // Xamarin.Essentials, whose Permissions class would make the name ambiguous there.
    public enum Permissions
    {
        Microphone
    }
}
