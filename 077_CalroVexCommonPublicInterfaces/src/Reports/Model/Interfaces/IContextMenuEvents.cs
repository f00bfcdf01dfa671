/*
 * Request lets handlers answer a string request before the menu shows; Command carries the chosen
 * command.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces
{
    public interface IContextMenuEvents
    {
        event EventHandler<IRequest<string>> Request;
        event EventHandler<string> Command;
    }

}
