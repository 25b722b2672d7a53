using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    static partial class MovableStatic
    {
        /// <summary>
        /// dending on our application, containers can be within containers or can be only on form,
        /// i used form as a container for every "resizableControl" in this application!
        /// </summary>
        private static IContainerForMovableControls GetContainer(string containerName)
        {
            // Searches only the form's direct children and one level below them; containers nested
            // deeper are never found.
            foreach (Control c in Form.Controls)
            {
                if (c is IContainerForMovableControls)
                {
                    // A container whose name matches is returned before its children are searched,
                    // and the first match in control order wins when names repeat.
                    if (c.Name == containerName)
                        return (IContainerForMovableControls)c;
                    else
                        foreach (Control c2 in c.Controls)
                        {
                            if (c2 is IContainerForMovableControls)
                            {
                                if (c2.Name == containerName)
                                    return (IContainerForMovableControls)c2;
                            }
                        }
                }
            }
            // Null when no container at either level has the name.
            return null;
        }
    }
}
