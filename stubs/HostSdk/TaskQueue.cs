// Stand-in for the backup host's SDK: the task queue that runs a job's tasks in parallel threads, as
// the plug-in calls it.
using System;
using System.Threading;

namespace Net.Tortevik.Destination.Tasks
{
	/// <summary>
	/// Creates tasks 1, 2, ... until OnCreateTask gives null, runs at most MaxConcurrentTasks of them
	/// at a time, each on its own thread, and raises OnJobCompleted once every started task has ended.
	/// </summary>
	public class TaskQueue<TTask, TSource, TResult> where TTask : class
	{
		private volatile bool _cancelled;

		public TaskQueue(TSource source)
		{
			Source = source;
			MaxConcurrentTasks = 1;
		}

		public TSource Source { get; private set; }
		public int MaxConcurrentTasks { get; set; }
		public Func<TaskQueue<TTask, TSource, TResult>, int, TTask> OnCreateTask { get; set; }
		public Func<TaskQueue<TTask, TSource, TResult>, int, TTask, TResult> OnExecuteTask { get; set; }
		public Action<TaskQueue<TTask, TSource, TResult>, int, TTask, TResult> OnEndTask { get; set; }
		public Action<TaskQueue<TTask, TSource, TResult>, int, TTask, Exception> OnTaskError { get; set; }
		public Action<TaskQueue<TTask, TSource, TResult>> OnJobCompleted { get; set; }

		/// <summary>
		/// Starts the job and returns at once.
		/// </summary>
		public void RunAsync()
		{
			_cancelled = false;
			new Thread(Run) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Starts no more tasks; those running are left to end.
		/// </summary>
		public void CancelAsync()
		{
			_cancelled = true;
		}

		private void Run()
		{
			int slots = Math.Max(MaxConcurrentTasks, 1);
			using (var free = new SemaphoreSlim(slots, slots))
			{
				for (int number = 1; ; number++)
				{
					free.Wait();
					TTask task = _cancelled ? null : OnCreateTask(this, number);
					if (task == null)
					{
						free.Release();
						break;
					}
					int taskNumber = number;
					new Thread(() => Execute(taskNumber, task, free)) { IsBackground = true }.Start();
				}
				// Every slot back means every started task has ended.
				for (int i = 0; i < slots; i++) free.Wait();
			}
			if (OnJobCompleted != null) OnJobCompleted(this);
		}

		private void Execute(int number, TTask task, SemaphoreSlim free)
		{
			try
			{
				TResult result = OnExecuteTask(this, number, task);
				if (OnEndTask != null) OnEndTask(this, number, task, result);
			}
			catch (Exception ex)
			{
				if (OnTaskError != null) OnTaskError(this, number, task, ex);
			}
			finally
			{
				free.Release();
			}
		}
	}
}
