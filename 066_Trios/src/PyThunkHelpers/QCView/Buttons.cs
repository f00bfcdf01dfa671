/*
 * A list of ButtonData whose Add hides the base Add and only forwards to it.
 */
using System.Collections.Generic;

namespace Trios.PyThunkHelpers.QCView
{
    public class Buttons : List<ButtonData>
    {
        public Buttons()
        {

        }

        public new void Add(ButtonData parson)
        {
            base.Add(parson);
        }
           
    }
}
