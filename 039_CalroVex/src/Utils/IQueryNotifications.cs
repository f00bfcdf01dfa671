/*
 * Declares a query returning NotifyRecord entries between two times, taking a limit and a filter
 * string.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.RenmeDor;
using CalroVex.XmlRpc.Notify;

namespace CalroVex.Utils
{
  public interface IQueryNotifications
  {
    List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit, string filter);
  }
}
