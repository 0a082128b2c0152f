/*
 * Declares an empty class whose constructor does nothing.
 */
namespace CalcToolLib
{
   public class Class1
   {
       public Class1()
       {
       }
   }
}
