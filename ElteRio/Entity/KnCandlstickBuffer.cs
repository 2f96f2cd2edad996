/*
 * Wraps candlestick results of varying shape behind one base type, so a caller reads slots through
 * GetData1 to GetData5 without knowing the concrete buffer. The base answers every slot with a
 * default, and each subclass overrides only the slots it has, so reading an absent slot yields
 * default or null instead of failing. The generic buffers convert their stored value to the
 * requested type on each read; the non-generic one hands back its two objects as they are.
 */
using System;

namespace ElteRio.Entity
{
    /// <summary>
    /// K线缓存
    /// </summary>
    public class KnCandlstickBuffer : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        /// <summary>
        /// Read back through the parameterless GetData1 and GetData2; the generic GetDataN
        /// overloads are not overridden in this class, so here they return default.
        /// </summary>
        public Object data1;
        public Object data2;

        public override Object GetData1()
        {
            return data1;
        }

        public override Object GetData2()
        {
            return data2;
        }
    }

    /// <summary>
    /// One typed slot; GetData2 to GetData5 fall through to the base and return default.
    /// </summary>
    public class KnCandlstickBuffer<T1> : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        public T1 data1;

        public override T GetData1<T>()
        {
            // Convert.ChangeType returns data1 unchanged when it already is a T; otherwise data1
            // must implement IConvertible or InvalidCastException is thrown. A null data1 gives
            // null for a reference T and throws for a value-type T.
            return (T)Convert.ChangeType(data1, typeof(T));
        }
    }
    public class KnCandlstickBuffer<T1, T2> : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        public T1 data1;
        public T2 data2;

        public override T GetData1<T>()
        {
            return (T)Convert.ChangeType(data1, typeof(T));
        }

        public override T GetData2<T>()
        {
            return (T)Convert.ChangeType(data2, typeof(T));
        }
    }

    public class KnCandlstickBuffer<T1, T2, T3> : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        public T1 data1;
        public T2 data2;
        public T3 data3;

        public override T GetData1<T>()
        {
            return (T)Convert.ChangeType(data1, typeof(T));
        }

        public override T GetData2<T>()
        {
            return (T)Convert.ChangeType(data2, typeof(T));
        }

        public override T GetData3<T>()
        {
            return (T)Convert.ChangeType(data3, typeof(T));
        }
    }

    public class KnCandlstickBuffer<T1, T2, T3, T4> : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        public T1 data1;
        public T2 data2;
        public T3 data3;
        public T4 data4;

        public override T GetData1<T>()
        {
            return (T)Convert.ChangeType(data1, typeof(T));
        }

        public override T GetData2<T>()
        {
            return (T)Convert.ChangeType(data2, typeof(T));
        }

        public override T GetData3<T>()
        {
            return (T)Convert.ChangeType(data3, typeof(T));
        }

        public override T GetData4<T>()
        {
            return (T)Convert.ChangeType(data4, typeof(T));
        }
    }

    public class KnCandlstickBuffer<T1, T2, T3,T4,T5> : KnCandlestickBufferParent
    {
        public KnCandlstickBuffer() { }

        public T1 data1;
        public T2 data2;
        public T3 data3;
        public T4 data4;
        public T5 data5;

        public override T GetData1<T>()
        {
            return (T)Convert.ChangeType(data1, typeof(T));
        }

        public override T GetData2<T>()
        {
            return (T)Convert.ChangeType(data2, typeof(T));
        }

        public override T GetData3<T>()
        {
            return (T)Convert.ChangeType(data3, typeof(T));
        }

        public override T GetData4<T>()
        {
            return (T)Convert.ChangeType(data4, typeof(T));
        }

        public override T GetData5<T>()
        {
            return (T)Convert.ChangeType(data5, typeof(T));
        }
    }

    /// <summary>
    /// Every generic accessor here returns default(T) and each object accessor returns null, so
    /// these values are what a caller gets for any slot a buffer does not override.
    /// </summary>
    public class KnCandlestickBufferParent
    {
        /// <summary>
        /// 订阅的类型
        /// </summary>
        public KnCandlestickBufferEnum type;

        public virtual T1 GetData1<T1>()
        {
            return default(T1);
        }

        public virtual T2 GetData2<T2>()
        {
            return default(T2);
        }

        public virtual T3 GetData3<T3>()
        {
            return default(T3);
        }

        public virtual T4 GetData4<T4>()
        {
            return default(T4);
        }

        public virtual T5 GetData5<T5>()
        {
            return default(T5);
        }

        /// <summary>
        /// Only the non-generic buffer overrides these object accessors; the generic buffers
        /// inherit them and return null.
        /// </summary>
        public virtual Object GetData1()
        {
            return null;
        }

        public virtual Object GetData2()
        {
            return null;
        }
    }
}
