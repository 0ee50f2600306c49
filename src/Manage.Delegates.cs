/*
 * Declares a private parameterless, void-returning delegate type nested in the Manage user
 * control.
 */
using System.Windows.Forms;

namespace POSLinkTest
{
    public partial class Manage : UserControl
    {
        private delegate void myDelegate1();
    }
}
