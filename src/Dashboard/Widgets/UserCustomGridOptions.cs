/*
 * Grid options of type userCustom, with an optional resolution added.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class UserCustomGridOptions : GridOptionsBase
{
    public UserCustomGridOptions()
    {
        GridType = "userCustom";
    }

    public int? Resolution { get; set; }
}
