// Stand-in for the ProgressBarX of the commercial DevComponents DotNetBar library, which NuGet
// does not serve: the Windows Forms ProgressBar, which has every member the splash sets.
namespace DevComponents.DotNetBar.Controls
{
    public class ProgressBarX : System.Windows.Forms.ProgressBar
    {
    }
}
