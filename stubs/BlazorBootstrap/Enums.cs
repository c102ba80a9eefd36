// Stand-in for the Blazor.Bootstrap component library: the enum values that the client's pages use.
namespace BlazorBootstrap
{
    /// <summary>
    /// Rendered as the bootstrap-icons class "bi-" followed by the name in kebab case.
    /// </summary>
    public enum IconName
    {
        Bell,
        CalendarCheck,
        ExclamationCircleFill,
        HandThumbsUpFill,
        PersonFill,
        StarFill
    }

    public enum IconColor
    {
        None,
        Muted
    }

    public enum AlertColor
    {
        Info
    }
}
