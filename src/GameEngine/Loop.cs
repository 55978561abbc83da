using System;
using System.Windows.Controls;

namespace GameEngine
{
	/// <summary>
	/// Game loop base class, It separate game logick into proccess input, update and render
	/// </summary>
	public abstract class Loop
	{
		protected bool _On = true;
		protected double _GameTime = 20;
		protected double _FPS = 0;
		#region Virtual Methods

		/// <summary>
		/// Override to procces Input
		/// </summary>
		public abstract void ProcessInput();

		/// <summary>
		/// Override to Update method
		/// </summary>
		public abstract void Update( double ms );

		/// <summary>
		/// Override to add Render method
		/// </summary>
		public abstract void Render();

		/// <summary>
		/// Override to log
		/// </summary>
		public abstract void Log();

		#endregion
		/// <summary>
		/// Call it to start game loop
		/// </summary>
		public void Run()
		{
			System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
			// The fixed sleep is added on top of the frame work, so the real rate stays below 50
			// frames/s.
			int sleep = 20; // 20 ms i.e. 50 frames/s

			//Game loop main variables
			int frames = 0;
			double _last_log = 0;
			double _delta = 0.0f;

			while( _On )
			{
				// The stopwatch covers input, update, render and the sleep.
				stopwatch.Start();
				ProcessInput();
				Update( _delta );
				Render();
				System.Threading.Thread.Sleep( sleep );

				frames++;
				stopwatch.Stop();
				// The delta is in seconds, e.g. 20 ms of sleep plus 3 ms of work gives 0.023.
				_delta = stopwatch.ElapsedMilliseconds / 1000.0;
				stopwatch.Reset();
				_GameTime += _delta;

				// Roughly once per second of game time, the frames counted since the last log
				// become _FPS and Log is called.
				if( _GameTime - _last_log >= 1.0f )
				{
					_FPS = frames;
					_last_log = _GameTime;
					frames = 0;
					Log();
				}
			}
		}
		public override string ToString()
		{
			return String.Format( " GameTime= {0}\n  FPS= {1}\n ", _GameTime, _FPS );
		}
	}
}
