/*
 * Builds UserCustomGridOptions fluently, starting from margin 0 and resolution 30; each read of
 * the static property starts a new builder.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class UserCustomGridOptionsBuilder
{
    private readonly UserCustomGridOptions userCustomGridOptions;
          
    public static UserCustomGridOptionsBuilder UserCustomGridOptions => new UserCustomGridOptionsBuilder();

    private UserCustomGridOptionsBuilder()
    {
        userCustomGridOptions = new UserCustomGridOptions
        {
            Margin = 0,
            Resolution = 30
        };
    }

    /// <summary>
    /// Returns the same instance every time, so With calls made afterward also change options
    /// already built.
    /// </summary>
    public UserCustomGridOptions Build()
    {
        return userCustomGridOptions;
    }
    
    public UserCustomGridOptionsBuilder WithMargin(int margin)
    {
        userCustomGridOptions.Margin = margin;
        return this;
    }
    
    public UserCustomGridOptionsBuilder WithResolution(int resolution)
    {
        userCustomGridOptions.Resolution = resolution;
        return this;
    }
}
