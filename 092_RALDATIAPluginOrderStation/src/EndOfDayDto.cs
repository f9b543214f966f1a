/*
 * Declares an empty class with no properties, so it carries no data.
 */
namespace RALDATIA.Plugin.OrderStation
{
   public class EndOfDayDto
   {
   }
}
