using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraLix
{
    public static class JsonHelper
    {
        public static TRequest JsonToRequest<TRequest>(object request, string dateFormat = "yyyy-MM-dd")
        {
            return JsonToRequest<TRequest>(request.ToString(), dateFormat);
        }

        public static TRequest JsonToRequest<TRequest>(string requestJsonText, string dateFormat = "yyyy-MM-dd")
        {
            try
            {
                return JsonConvert.DeserializeObject<TRequest>(requestJsonText,
                    new IsoDateTimeConverter()
                    {
                        DateTimeFormat = dateFormat
                    }
                );
            }
            catch
            {
                return JsonConvert.DeserializeObject<TRequest>(requestJsonText,
                  new IsoDateTimeConverter()
                  {
                      DateTimeFormat = "dd/MM/yyyy"
                  }
              );
            }
        }

        public static string RequestToJson(object request)
        {
            if (request == null)
            {
                return null;
            }

            try
            {
                return JsonConvert.SerializeObject(request);
            }
            catch
            {
                return JsonConvert.SerializeObject(request, Formatting.Indented);
            }
        }

    }
}
