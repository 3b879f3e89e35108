/*
 * Holds one synchronisation log entry: a message, its time and its LogType, kept in plain backing
 * fields whose setters raise no property-change notification.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using System;
using System.Data.Common;

namespace Zenmezo.DbSyncManager
{
    public class SyncLog : ViewModelBase
    {
		#region Public members
		public SyncLog()
		{
		}

		private string m_message;
		public string Message { get => this.m_message;
			set => this.m_message = value;
		}

		private DateTime m_date;
		public DateTime Date { get => this.m_date;
			set => this.m_date = value;
		}

		private LogType m_type;
		public LogType Type { get => this.m_type;
			set => this.m_type = value;
		}

		#endregion
	}
}
