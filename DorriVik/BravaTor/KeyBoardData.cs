/*
 * Pairs a keyboard value of any type with its KnKeyBoardEnum kind.
 */
namespace DorriVik.BravaTor
{
    public class KeyBoardData
    {
        public   object value { get; set; }//键盘值
        public   KnKeyBoardEnum valueType { get; set; }//键盘类型
    }
}
