using System.Diagnostics;
using System.Threading;
namespace GisCore.Utils
{

    /// <summary>
    /// Represents a class which executes a specified process in another thread.
    /// </summary>
    public class ThreadWorker
    {

        /// <summary>
        /// Occurs when AsyncWorker's actual process is performed.
        /// </summary>
        public event System.ComponentModel.DoWorkEventHandler DoWork;

        /// <summary>
        /// Occurs when actual process finishes.
        /// </summary>
        public event System.ComponentModel.RunWorkerCompletedEventHandler RunWorkerCompleted;

        #region members

        /// <summary>
        /// Member variable for thread which executes the process
        /// </summary>
        private System.Threading.Thread _thread;

        /// <summary>
        /// Stopwatch object for monitoring the process time spent.
        /// </summary>
        private System.Diagnostics.Stopwatch _sw = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Memver variable for thread priority.
        /// </summary>
        private System.Threading.ThreadPriority _priority;

        /// <summary>
        /// Member variable for the IsBusy property's value
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Member variable for the CancellationPending property's value
        /// </summary>
        private bool _cancellationPending;

        /// <summary>
        /// Member variable used for synchronization for Abort method
        /// </summary>
        private volatile object _abortLocker = new object();

        #endregion

        /// <summary>
        /// ThreadWorker クラスのインスタンスを初期化します。優先度は標準です。
        /// </summary>
        public ThreadWorker()
        {
            this.Priority = ThreadPriority.Normal;
        }

        /// <summary>
        /// 指定したオプションで ThreadWorker クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="priority"></param>
        public ThreadWorker(ThreadPriority priority)
        {
            this.Priority = priority;
        }

        #region properties

        /// <summary>
        /// Gets or sets thread's priority.
        /// </summary>
        public ThreadPriority Priority
        {
            get { return _priority; }
            private set { _priority = value; }
        }

        /// <summary>
        /// Gets value that indicates whether or not this instance is executing process.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            private set { _isBusy = value; }
        }

        /// <summary>
        /// Gets value that indicates whether or not there's any pending cancellation request.
        /// </summary>
        public bool CancellationPending
        {
            get { return _cancellationPending; }
            private set { _cancellationPending = value; }
        }

        /// <summary>
        /// Gets the total amount of time the process takes.
        /// </summary>
        public long ElapsedMilliseconds
        {
            // 小数点以下は切り捨て
            get
            {
                return this._sw.ElapsedMilliseconds;
            }
        }

        #endregion

        #region asynchronous methods

        /// <summary>
        /// 処理を中止させ、処理が終了するまで待機します。
        /// </summary>
        public void Abort()
        {
            // 非同期処理させる
            this.AbortAsync();

            // ビジー状態
            if (this.IsBusy)
            {
                // このメソッドが呼ばれたスレッドとワーカースレッドが異なる
                lock (this._abortLocker)
                {
                    // Waiting on the worker thread itself would never end, so the wait is skipped
                    // when Abort is called from inside DoWork.
                    if (!System.Threading.Thread.CurrentThread.Equals(this._thread))
                    {
                        // Run pulses this lock after clearing IsBusy; the loop rechecks because a
                        // pulse may arrive for another waiter.
                        while (this.IsBusy)
                        {
                            System.Threading.Monitor.Wait(_abortLocker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 非同期で処理を中止させます。
        /// </summary>
        public void AbortAsync()
        {
            // The field is copied first because Run sets it to null on the worker thread when it
            // finishes.
            System.Threading.Thread thread = null;
            // メンバ変数_threadを別スレッドで変更する恐れがあるので、ここでコピーを取る
            if (this.IsBusy)
            {
                this.CancellationPending = true;
                thread = this._thread;
            }
            // Thread.Abort raises ThreadAbortException in the worker, which OnDoWork catches and
            // reports as a cancellation.
            if (thread != null) thread.Abort();
        }

        /// <summary>
        /// DoWork内で確認されるキャンセル要求プロパティをセットし、処理が終了するまで待機します。
        /// </summary>
        public void Cancel()
        {
            this.CancelAsync();

            // ビジー状態
            if (this.IsBusy)
            {
                // このメソッドが呼ばれたスレッドとワーカースレッドが異なる
                lock (this._abortLocker)
                {
                    if (!System.Threading.Thread.CurrentThread.Equals(this._thread))
                    {
                        while (this.IsBusy)
                        {
                            System.Threading.Monitor.Wait(_abortLocker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 非同期で処理を中止させます。
        /// </summary>
        public void CancelAsync()
        {
            // A request made while idle is dropped, because RunWorkerAsync clears the flag before
            // each start anyway.
            if (this.IsBusy)
            {
                this.CancellationPending = true;
            }
        }

        #endregion

        /// <summary>
        /// 非同期で引数なしで処理を起動する。
        /// </summary>
        public bool RunWorkerAsync()
        {
            return this.RunWorkerAsync(null);
        }

        /// <summary>
        /// 非同期で起動されているスレッドを終了させてから
        /// 指定した引数で処理を起動します。
        /// </summary>
        /// <param name="arg"></param>
        public bool RunWorkerAsync(object arg)
        {
            // 非同期で起動された処理は必ず終了してから次の処理を開始するものとする。
            this.Abort();

            // 非同期で実行する前に各プロパティをセットしておく
            this.CancellationPending = false;
            // IsBusy is set before queueing, so Abort or Wait called straight after this already
            // see the job as running.
            this.IsBusy = true;

            // 処理開始の成否を返す
            return this.RunImpl(arg);
        }


        /// <summary>
        /// 現在実行中のワーカースレッドでの処理が終了するのを待つ
        /// </summary>
        public void Wait()
        {
            if (this.IsBusy)
            {
                lock (this._abortLocker)
                {
                    // Called from the worker thread itself, this returns at once instead of
                    // blocking forever.
                    if (!System.Threading.Thread.CurrentThread.Equals(this._thread))
                    {
                        while (this.IsBusy)
                        {
                            System.Threading.Monitor.Wait(_abortLocker);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Implements real execution way.
        /// </summary>
        protected virtual bool RunImpl(object arg)
        {
            // スレッドプールのキューにタスクを追加します。
            return System.Threading.ThreadPool.QueueUserWorkItem(Run, arg);
        }

        /// <summary>
        /// Raise DoWork event for child classes.
        /// </summary>
        /// <param name="e"></param>
        protected void OnDoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                _sw.Reset();
                _sw.Start();
                try
                {
                    if (this.DoWork != null)
                    {
                        this.DoWork(this, e);
                    }
                }
                finally
                {
                    // Cancellation is reported only when CancellationPending was set; DoWork
                    // setting e.Cancel itself is overwritten here.
                    e.Cancel = this.CancellationPending;
                    _sw.Stop();
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                e.Cancel = true;
                // ResetAbort stops the abort from ending the pool thread, so Run still raises
                // RunWorkerCompleted and clears IsBusy.
                System.Threading.Thread.ResetAbort();
            }
        }

        /// <summary>
        /// Raise RunWorkerCompleted event for child classes.
        /// </summary>
        /// <param name="e"></param>
        protected void OnRunWorkerCompleted(System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (this.RunWorkerCompleted != null)
            {
                this.RunWorkerCompleted(this, e);
            }
        }

        /// <summary>
        /// スレッドプールで実行される関数に渡される引数はobjectクラスの
        /// インスタンスでなければならないのでこのメソッドで
        /// 作業を実行している(１のパラメータにのみ対応中)。
        /// </summary>
        /// <param name="arg"></param>
        protected void Run(object arg)
        {
            try
            {
                // キャンセル
                if (this.CancellationPending) return;

                // Stored so AbortAsync can abort this thread and the Wait methods can tell whether
                // they run on it.
                this._thread = System.Threading.Thread.CurrentThread;
                // Pool threads are reused, so the finally below sets the priority back to normal.
                this._thread.Priority = this.Priority;

                System.Exception exception = null;
                System.ComponentModel.DoWorkEventArgs doWorkEventArgs = new System.ComponentModel.DoWorkEventArgs(arg);
                try
                {
                    // Run DoWork process
                    this.OnDoWork(doWorkEventArgs);
                }
                catch (System.Exception e)
                {

                    // Exceptions from DoWork are not rethrown; they reach callers only through
                    // RunWorkerCompleted's Error.
                    exception = e;
                }
                finally
                {
                    System.ComponentModel.RunWorkerCompletedEventArgs runWorkerCompletedEventArgs =
                        new System.ComponentModel.RunWorkerCompletedEventArgs(doWorkEventArgs.Result, exception, doWorkEventArgs.Cancel);

                    // Raise RunWorkerCompleted.
                    this.OnRunWorkerCompleted(runWorkerCompletedEventArgs);
                }

            }
            finally
            {
                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Normal;
                // Release thread object
                this._thread = null;

                // 終了プロパティのセット
                this.IsBusy = false;
                // The flags are cleared before the pulse, so a woken waiter sees IsBusy false and
                // leaves its loop.
                this.CancellationPending = false;

                // Workerスレッドの処理が終了したことを
                // Abortメソッドで待機しているスレッドに伝える
                lock (_abortLocker)
                {
                    System.Threading.Monitor.PulseAll(_abortLocker);
                }
            }
        }
    }
}
