using System;
using System.Collections;
using System.Collections.Generic;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// クラスを継承して使用
    /// スレッドセーフなリスト、ただし、メインスレッドは1つであるという考え。
    /// </summary>
    public abstract class MThreadList
    {
        /// <summary>
        /// リストは外部ライブラリやシステムに依存場合があるので、こちらで定義
        /// </summary>
        protected IList<object> List;

        /// <summary>
        /// カウントロックオブジェクト
        /// </summary>
        private object CountLockObject;
        /// <summary>
        /// リストにアドレスを追加するとき用のロックオブジェクト
        /// </summary>
        private object AddLockObject;

        /// <summary>
        /// 常に1ずつ上がる
        /// </summary>
        private int count;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MThreadList()
        {
            // Two locks are used: one serialises entries to Select, the other guards only the
            // counter.
            this.CountLockObject = new object();
            this.AddLockObject = new object();

            this.count = 0;
        }

        /// <summary>
        /// リストの利用
        /// </summary>
        /// <param name="mode">
        /// 初期化時に1をつける、追加は2
        /// それ以外は負数でないとダメ
        /// </param>
        /// <param name="obj">指示モードによっては、必要でないものもあるので、注意</param>
        /// <returns></returns>
        public Object Select(int mode, Object obj)
        {
            // Positive modes change the list and return null; zero or negative modes read through
            // SelectMain2.
            Object ret = null;

            lock (this.AddLockObject)
            {
                if (0 < mode)
                {
                    //他のスレッドが終わるのを待つ
                    while (true)
                    {
                        // A writer holds the entry lock while waiting for the running readers to
                        // finish, so no new reader can begin meanwhile.
                        if (this.count <= 0)
                        {
                            //終わった...
                            break;
                        }
                        else
                        {
                            // The wait polls every 100 ms with no time limit; a reader that never
                            // returns keeps the writer, and every later caller, waiting.
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    switch (mode)
                    {
                        case (1):
                            //初期化
                            init();
                            break;
                        default:
                            //追加
                            Add(mode, obj);
                            break;
                    }
                }
                else
                {
                    //カウントアップ
                    CountUp(1);
                }
            }//内部ロック
            if (mode <= 0)
            {
                // Reading happens outside the entry lock, so several readers may run SelectMain2
                // at the same time.
                // The count is decreased even when SelectMain2 throws, so writers are not kept
                // waiting.
                try
                {
                    ret = SelectMain2(mode, obj);
                }
                finally
                {
                    CountUp(-1);
                }
            }
            return ret;
        }

        /// <summary>
        /// リストの初期化
        /// </summary>
        protected virtual void init()
        {
            // List is left to the subclass to create; a null list is accepted and simply not
            // cleared.
            if (this.List != null)
            {
                this.List.Clear();
            }
        }

        /// <summary>
        /// Selectメソッドが処理中はカウントは１以上になる
        /// カウント操作は排他
        /// </summary>
        /// <param name="sa"></param>
        private void CountUp(int sa)
        {
            lock (this.CountLockObject)
            {
                this.count += sa;
                if (this.count < 0)
                {
                    // The count is clamped at zero so an extra decrement cannot make it negative.
                    count = 0;
                }
            }
        }
        protected abstract void Add(int mode, Object obj);
        protected abstract Object SelectMain2(int mode, Object obj);
    }
}
