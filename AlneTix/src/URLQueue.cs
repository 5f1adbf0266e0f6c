using System;
using System.Threading;
using System.Collections;

namespace AlneTix
{
	/// <summary> URLQueue </summary>
	public class URLQueue : Queue
	{
		public delegate void URLArriveHandler(URLQueue url_queue, string url);

		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event URLArriveHandler OnURLArrive;

		private bool isDequeuing;
		
        public URLQueue()
        {
			isDequeuing = false;
        }

		/// <summary>
		/// Test-and-set under SyncRoot: returns the previous flag and always leaves it true, so
		/// only the first caller after an idle period gets false and starts a worker.
		/// </summary>
		private bool IsDeQueuing()
		{
			lock (this.SyncRoot) 
			{
				bool bret = isDequeuing;
				if (!bret) isDequeuing = true;
				return bret;
			}
		}

		private void ProcessingArrivals()
		{
			while (true) 
			{
				object oret;
				lock (this.SyncRoot) 
				{
					if (this.Count > 0) 
						oret = this.Dequeue();
					else 
					{
						// Clearing the flag inside the same lock as the empty check lets the next
						// Enqueue start a fresh worker.
						isDequeuing = false;
						oret = null;
						break;
					}
				}
				// Handler runs outside the lock so listeners cannot block Enqueue.
				URLArriveHandler handler = OnURLArrive;
				if (oret != null && handler != null) 
					handler(this, oret as String);
			}
		}
		public override void Enqueue(object url_string)
		{
			lock (this.SyncRoot) 
			{
				if (!this.Contains(url_string) && url_string.ToString() != "about:blank")  //不保存重复和空白页的URL
				{
					base.Enqueue(url_string);
					// Reached while SyncRoot is held; Monitor is re-entrant, so IsDeQueuing locks
					// again safely.
					if (!IsDeQueuing()) 
					{
						Thread DeQueuingThread = new Thread(new ThreadStart(ProcessingArrivals));
						DeQueuingThread.Start();
					}
				}
			}
		}
	}
}
