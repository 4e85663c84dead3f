/*
 * Declares a disposable main form that is initialized with a MEF manager.
 */
using System;

namespace GisCore
{
    public interface IGisMainForm : IDisposable
    {
        /// <summary>
        /// 初期化処理
        /// </summary>
        void Init(IMEFManager mefManager);
    }
}
