using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace GarleVan.Terminal.APIs.CodeScanner
{
	/// <summary>
	/// Сканер штрих-кодов на физическом порту
	/// </summary>
	public class SerialPortCodeScannerDevice: IDisposable
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private SerialPort _serial;
		private Task _workerTask;
		private CancellationTokenSource _cts;
		private bool _disposed;
		private TaskCompletionSource<string> _currentRead;

		public string PortName { get; }
		public int BaudRate { get; }
		public Parity Parity { get; }
		public int DataBits { get; }
		public StopBits StopBits { get; }
		public bool UseDtr { get; }
		public bool UseRts { get; }

		/// <summary>
		/// Counts as running until the worker task completes, so Start may be called again after
		/// the loop has exited by itself.
		/// </summary>
		public bool IsRunning => _workerTask is { IsCompleted: false };
		public bool IsConnected => _serial is { IsOpen: true };

		/// <summary>
		/// Таймаут перед попыткой переподключения в случае ошибки/отключения.
		/// По умолчанию — 2 секунды.
		/// </summary>
		public int ReconnectDelayMs { get; set; } = 2000;

		/// <summary>
		/// Размер буфера чтения порта.
		/// </summary>
		public int ReadBufferSize { get; set; } = 1024;

		/// <summary>
		/// Bytes that follow within this pause belong to the same code.
		/// </summary>
		private const int CodeGapMs = 100;

		private readonly object _syncRoot = new();

		public SerialPortCodeScannerDevice(string portName, int baudRate = 115200, Parity parity = Parity.None, int dataBits = 8,
			StopBits stopBits = StopBits.One, bool useDtr = true, bool useRts = true)
		{
			PortName = portName;
			BaudRate = baudRate;
			Parity = parity;
			DataBits = dataBits;
			StopBits = stopBits;
			UseDtr = useDtr;
			UseRts = useRts;
		}
		/// <summary>
		/// Does nothing if the worker is already running. Throws after Dispose.
		/// </summary>
		public void Start()
		{
			ThrowIfDisposed();

			Logger.Debug("Start begin");

			lock (_syncRoot)
			{
				if (IsRunning)
				{
					Logger.Debug("Start already running");
					return;
				}

				_cts = new CancellationTokenSource();

				Logger.Debug("Start run");

				// The token is taken under the lock, so a StopAsync or Start that runs before the
				// worker does cannot hand it another token, or none.
				var token = _cts.Token;
				_workerTask = Task.Run(() => WorkerLoopAsync(token));
			}
		}

		public async Task StopAsync()
		{
			Logger.Debug("StopAsync begin");

			CancellationTokenSource cts;
			Task workerTask;

			// Fields are swapped out under the lock, so a concurrent Start can begin a fresh
			// worker.
			lock (_syncRoot)
			{
				cts = _cts;
				workerTask = _workerTask;

				_cts = null;
				_workerTask = null;
			}

			if (cts != null)
			{
				cts.Cancel();
			}

			// A port read ignores the token and has no timeout, so the port is closed to end it.
			ClosePort();

			if (workerTask != null)
			{
				try
				{
					await workerTask.ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					Logger.Debug("StopAsync cancel");
				}
				catch (Exception ex)
				{
					Logger.Error(ex, "StopAsync error");
				}
			}

			// На выходе — аккуратно закрыть порт
			ClosePort();

			Logger.Debug("StopAsync complete");
		}

		/// <summary>
		/// Only the latest caller receives data. An earlier waiter is cancelled.
		/// </summary>
		public Task<string> Scan(CancellationToken cancellationToken)
		{
			var tcs = new TaskCompletionSource<string>();

			cancellationToken.Register(() => 
			{
				tcs.TrySetCanceled();
			});

			lock(_syncRoot)
			{
				_currentRead?.TrySetCanceled();

				_currentRead = tcs;
			}

			return tcs.Task;
		}

		private async Task WorkerLoopAsync(CancellationToken cancellationToken)
		{
			Logger.Debug("WorkerLoopAsync begin");

			while (!cancellationToken.IsCancellationRequested)
			{
				try
				{
					Logger.Debug("WorkerLoopAsync try open port");

					OpenPort();

					Logger.Debug("WorkerLoopAsync opened");

					// Используем поток порта напрямую
					var stream = _serial.BaseStream;

					// Буфер для чтения
					var buffer = new byte[ReadBufferSize];

					// A zero-byte read is treated as a disconnect and goes through the reconnect
					// path below.
					while (!cancellationToken.IsCancellationRequested && _serial.IsOpen)
					{
						int bytesRead;

						try
						{
							Logger.Debug("WorkerLoopAsync try read");

							bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false);
						}
						catch (OperationCanceledException)
						{
							Logger.Debug("WorkerLoopAsync cancel");

							// Штатная отмена чтения
							break;
						}

						Logger.Debug($"WorkerLoopAsync readed {bytesRead}");

						if (bytesRead == 0)
						{
							// Порт, скорее всего, отвалился/отключили
							throw new IOException("Serial port disconnected (read returned 0 bytes).");
						}

						// Копируем только прочитанные байты
						var chunks = new MemoryStream();
						// A code may arrive in several reads. Reading goes on while more bytes come
						// within CodeGapMs, and the whole code is decoded at once.
						do
						{
							chunks.Write(buffer, 0, bytesRead);
							await Task.Delay(CodeGapMs, cancellationToken).ConfigureAwait(false);
						}
						while (_serial.BytesToRead > 0 && (bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0);
						var data = chunks.ToArray();

						Logger.Debug($"WorkerLoopAsync readed {bytesRead} data: {BitConverter.ToString(data)}");

						// Обработка данных
						var str = Encoding.UTF8.GetString(data);

						Logger.Debug($"WorkerLoopAsync readed {bytesRead} code: {str}");

						lock (_syncRoot)
						{
							// Data that arrives with no waiter is dropped, so nothing is buffered
							// for the next Scan.
							_currentRead?.TrySetResult(str);

							_currentRead = null;
						}
					}
				}
				catch (OperationCanceledException)
				{
					Logger.Debug("WorkerLoopAsync cancel");

					// Если вышли по отмене — просто завершаем
					break;
				}
				catch (Exception ex)
				{
					Logger.Error(ex, "WorkerLoopAsync error");
					// Любая другая ошибка — попробуем переподключиться
				}
				finally
				{
					// Закрываем порт перед паузой/перезапуском
					if (IsConnected)
					{
						ClosePort();
					}
				}

				// Пауза перед попыткой переподключения
				if (!cancellationToken.IsCancellationRequested)
				{
					try
					{
						Logger.Debug("WorkerLoopAsync schedule reconnect");

						// With the default of 2000 ms, a failing port is retried about every 2
						// seconds until cancelled.
						await Task.Delay(ReconnectDelayMs, cancellationToken).ConfigureAwait(false);
					}
					catch (OperationCanceledException)
					{
						break;
					}
				}
			}

			Logger.Debug("WorkerLoopAsync complete");
		}

		private void OpenPort()
		{
			Logger.Debug("OpenPort begin");

			lock (_syncRoot)
			{
				// Reuses a port that is already open, so repeat calls do nothing.
				if (_serial != null && _serial.IsOpen)
				{
					return;
				}

				// На всякий случай убедимся, что старый объект закрыт
				ClosePort_NoLock();

				var sp = new SerialPort
				{
					PortName = PortName,
					BaudRate = BaudRate,
					Parity = Parity,
					DataBits = DataBits,
					StopBits = StopBits,

					ReadTimeout = SerialPort.InfiniteTimeout,
					WriteTimeout = 1000,
					DtrEnable = UseDtr,
					RtsEnable = UseRts
				};

				Logger.Debug($"OpenPort open");

				// If Open throws, _serial stays null and the worker's catch schedules a retry.
				sp.Open();
				_serial = sp;
			}

			Logger.Debug($"OpenPort complete");
		}

		private void ClosePort()
		{
			Logger.Debug($"ClosePort");

			lock (_syncRoot)
			{
				ClosePort_NoLock();
			}
		}

		private void ClosePort_NoLock()
		{
			Logger.Debug($"ClosePort_NoLock");

			if (_serial != null)
			{
				try
				{
					if (_serial.IsOpen)
					{
						_serial.Close();
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex, $"ClosePort_NoLock -- ignored");
					// Закрытие может бросать исключения, если порт уже отвалился — игнорируем
				}
				finally
				{
					// Dispose and clear run even when Close throws, so OpenPort always starts from
					// a fresh object.
					_serial.Dispose();
					_serial = null;
				}
			}
		}

		private void ThrowIfDisposed()
		{
			if (_disposed)
				throw new ObjectDisposedException(nameof(SerialPortCodeScannerDevice));
		}

		/// <summary>
		/// Blocks until the worker stops. The flag is set first, so a repeated Dispose returns at
		/// once.
		/// </summary>
		public void Dispose()
		{
			Logger.Debug("Dispose");

			if (_disposed)
				return;

			_disposed = true;

			// На разборку — аккуратно дождаться остановки
			StopAsync().GetAwaiter().GetResult();
		}
	}
}
