/*
 * Builds shared System.Text.Json options; CreateOptions applies a configuration callback and then
 * freezes the instance.
 */
using System;
using System.Text.Json;

namespace GalraNo.Common.Json
{
   public static class JsonOptions
   {
      private static JsonSerializerOptions CreateOptions(Action<JsonSerializerOptions> configure)
      {
         var options = new JsonSerializerOptions
         {
            TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver()
         };

         configure(options);
         // Once frozen, any change to these shared options throws InvalidOperationException, so
         // callers must copy them before adjusting.
         options.MakeReadOnly();
         return options;
      }

      public static readonly JsonSerializerOptions ReadableView = CreateOptions(o => o.WriteIndented = true);
   }
}
