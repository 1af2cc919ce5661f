/*
 * Records a finished work item's result, error and cancellation. All three are fixed at
 * construction and are read-only from outside.
 */
using System;

namespace com.obredor
{
	public class RunWorkerCompletedEventArgs : EventArgs
	{
		public RunWorkerCompletedEventArgs(Object result, Exception error, Boolean canceled)
		{
			Result = result;
			Error = error;
			IsCanceled = canceled;
		}

		public Boolean IsCanceled
		{
			get;
			private set;
		}

		public Object Result
		{
			get;
			private set;
		}

		public Exception Error
		{
			get;
			private set;
		}
	}
}
