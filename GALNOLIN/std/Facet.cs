/*
 * Native facet value type offering a static Assign from a source pointer to a target pointer.
 */
namespace std
{
   internal struct Facet
   {
      public static unsafe void Assign(Facet* target, Facet* source)
      {
      }
   }
}
