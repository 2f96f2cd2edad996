/*
 * Wraps one to four values of their own types under the non-generic KnTickBufferParent, so buffers
 * of different shapes can sit in one collection and be read by slot. Each override converts its
 * field through Convert.ChangeType into the type chosen at the call site. Slots the concrete class
 * lacks fall back to the parent, which answers with default. The parent also holds a
 * KnTickBufferEnum tag.
 */
using System;

namespace ElteRio.Entity
{
    public class KnTickBuffer<T1> : KnTickBufferParent
    {
        public T1 data1;

        /// <summary>
        /// The method parameter T2 names the requested result type only. For example, data1 = "42"
        /// (a string) read as GetData1&lt;int&gt;() is parsed by Convert and returns 42.
        /// </summary>
        public override T2 GetData1<T2>()
        {
            return (T2)Convert.ChangeType(data1, typeof(T2));
        }
    }

    public class KnTickBuffer<T1, T2> : KnTickBufferParent
    {
        public T1 data1;
        public T2 data2;

        /// <summary>
        /// The method-level T1 hides the class-level T1, so the stored type and the returned type
        /// can differ. A null read as a value type, or a value that Convert cannot change, throws
        /// InvalidCastException.
        /// </summary>
        public override T1 GetData1<T1>()
        {
            return (T1)Convert.ChangeType(data1, typeof(T1));
        }

        public override T2 GetData2<T2>()
        {
            return (T2)Convert.ChangeType(data2, typeof(T2));
        }
    }

    public class KnTickBuffer<T1, T2, T3> : KnTickBufferParent
    {
        public T1 data1;
        public T2 data2;
        public T3 data3;

        public override T1 GetData1<T1>()
        {
            return (T1)Convert.ChangeType(data1, typeof(T1));
        }

        public override T2 GetData2<T2>()
        {
            return (T2)Convert.ChangeType(data2, typeof(T2));
        }

        public override T3 GetData3<T3>()
        {
            return (T3)Convert.ChangeType(data3, typeof(T3));
        }
    }

    public class KnTickBuffer<T1, T2, T3, T4> : KnTickBufferParent
    {
        public T1 data1;
        public T2 data2;
        public T3 data3;
        public T4 data4;

        public override T1 GetData1<T1>()
        {
            return (T1)Convert.ChangeType(data1, typeof(T1));
        }

        public override T2 GetData2<T2>()
        {
            return (T2)Convert.ChangeType(data2, typeof(T2));
        }

        public override T3 GetData3<T3>()
        {
            return (T3)Convert.ChangeType(data3, typeof(T3));
        }

        public override T4 GetData4<T4>()
        {
            return (T4)Convert.ChangeType(data4, typeof(T4));
        }
    }


    public class KnTickBufferParent
    {
        public KnTickBufferEnum type;

        /// <summary>
        /// Reached for any slot index that the concrete buffer does not define, for example
        /// GetData4&lt;long&gt;() on a one-value buffer, which returns 0.
        /// </summary>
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
    }
}
