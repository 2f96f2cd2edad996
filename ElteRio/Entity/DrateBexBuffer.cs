/*
 * Holds one to four values of their own types behind a common non-generic base, so buffers of
 * different shapes can be stored together and read by slot number. Each getter converts its stored
 * field with Convert.ChangeType to whatever type the caller names. A slot that a subclass does not
 * have falls through to the base class, which returns default. The base also carries a
 * DrateBexBufferEnum tag in its type field.
 */
using System;

namespace ElteRio.Entity
{
    public class DrateBexBuffer<T1> : DrateBexBufferParent
    {
        public T1 data1;

        /// <summary>
        /// Here T2 is the caller's target type, not a second stored value. For example, data1 = 3.7
        /// (a double) read as GetData1&lt;int&gt;() goes through Convert and comes back as 4,
        /// because Convert rounds rather than truncates.
        /// </summary>
        public override T2 GetData1<T2>()
        {
            return (T2)Convert.ChangeType(data1, typeof(T2));
        }
    }

    public class DrateBexBuffer<T1, T2> : DrateBexBufferParent
    {
        public T1 data1;
        public T2 data2;

        /// <summary>
        /// The method's own T1 hides the class's T1, so the result type is whatever the caller asks
        /// for and may differ from the stored type. A stored value without IConvertible, or a null
        /// read as a value type, throws InvalidCastException.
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

    public class DrateBexBuffer<T1, T2, T3> : DrateBexBufferParent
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

    public class DrateBexBuffer<T1, T2, T3, T4> : DrateBexBufferParent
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


    public class DrateBexBufferParent
    {
        public DrateBexBufferEnum type;

        /// <summary>
        /// Slots that a subclass does not override end here and yield default, so
        /// GetData3&lt;int&gt;() on a two-value buffer returns 0 instead of failing.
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
