using NLog;
using System;
using System.Threading;

namespace GarleVan.Terminal.APIs
{
	/// <summary>
	/// Перезапускает модуль ежедневно в заданное время от начала дня, например 06:50:20
	/// </summary>
	public class AutoReshift : IDisposable
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly string _name;
		private readonly Func<IAutoReshiftable> _factory;
		private TimeSpan _time;
		/// <summary>
		/// Static lock: reshifts from all AutoReshift instances run one at a time, never in
		/// parallel.
		/// </summary>
		private static object _sync = new object();
		private System.Threading.Timer _timer;
		private bool _disposed;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="autoReshiftableFactory">Фабрика, создает объект для перезапуска</param>
		/// <param name="name">Имя перезапускаемого объекта. только для диагностических целей</param>
		public AutoReshift(Func<IAutoReshiftable> autoReshiftableFactory, string name = null)
		{
			_factory = autoReshiftableFactory;
			_name = name;
		}

		/// <summary>
		/// Запускает перезапуск
		/// </summary>
		/// <param name="time">Время в формате TimeSpan от начала дня,например 06:50:20</param>
		public AutoReshift Setup(TimeSpan time)
		{
			_time = time;
			ScheduleReShift();
			return this;
		}

		/// <summary>
		/// Останавливает перезапуск
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
				_disposed = true;
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
		}

		private void ScheduleReShift()
		{
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}
			// Due time equal to the current time of day still counts as today. Example: now 07:00,
			// _time 06:50:20, so the run is tomorrow at 06:50:20, 23:50:20 from now.
			DateTime next = DateTime.Now.Date.AddDays(DateTime.Now.TimeOfDay <= _time ? 0 : 1).AddMilliseconds(_time.TotalMilliseconds);
			var tspan = next - DateTime.Now;
			Logger.Debug(nameof(ScheduleReShift) + " at {0} ({1}) {2}", _time, tspan, _name);
			// An infinite period makes the timer fire once; OnReshift schedules the next run
			// itself.
			_timer = new Timer(OnReshift, null, tspan, Timeout.InfiniteTimeSpan);
		}

		private void OnReshift(object state)
		{
			lock (_sync)
			{
				Logger.Debug(nameof(OnReshift) + " {0}", _name);
				try
				{
					// A fresh object is built for each run and disposed afterwards, even if
					// ReShift fails.
					using (var reshiftable = _factory.Invoke())
					{
						// Blocks the timer thread until the reshift ends, keeping the lock held
						// for its whole duration.
						reshiftable.ReShift().Wait();
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex, nameof(OnReshift) + " {0}", _name);
				}
			}
			// Rescheduling happens even after a failure, so one error does not stop the daily
			// cycle. It stops once Dispose has run.
			lock (this)
			{
				if (!_disposed)
				{
					ScheduleReShift();
				}
			}
		}

	}
}
