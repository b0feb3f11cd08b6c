// Stand-in for the map reverse-geocoding web service (unreachable here). It answers, on 127.0.0.1, the requests
// AgriTrajectory.Logic sends: GET <prefix>?coordtype=wgs84ll&batch=true|false&location=lat,lng[;lat,lng...]&output=json...
// Each location is looked up in the region tree AgriAdmin.T_Orgs: the deepest region whose boundary (WGS84 polygon)
// holds the point, and its ancestors by fullid, give province (depth 1), city (2), district (3) and street (4).
// batch=true  -> {"status":0,"areas":[{"province":..,"city":..,"district":..,"street":..},...]}
// batch=false -> {"status":0,"result":{"location":{..},"formatted_address":..,"addressComponent":{..}}}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace GeocoderService
{
    public class GeocoderServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string connectionString;
        private Thread thread;

        /// <param name="prefix">e.g. http://127.0.0.1:8920/geocoder/v2/</param>
        /// <param name="connectionString">database holding T_Orgs</param>
        public GeocoderServer(string prefix, string connectionString)
        {
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            this.connectionString = connectionString;
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "Geocoder" };
            thread.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string json;
                try { json = Answer(context.Request.QueryString["location"], context.Request.QueryString["batch"] == "true"); }
                catch (Exception e) { json = "{\"status\":1,\"message\":" + Str(e.Message) + "}"; }
                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The JSON answer for "lat,lng;lat,lng..."
        /// </summary>
        public string Answer(string location, bool batch)
        {
            if (string.IsNullOrWhiteSpace(location))
                return "{\"status\":2,\"message\":\"location missing\"}";
            var points = new List<double[]>();
            foreach (var item in location.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var latlng = item.Split(',');
                double lat, lng;
                if (latlng.Length != 2 || !double.TryParse(latlng[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                    || !double.TryParse(latlng[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                    return "{\"status\":2,\"message\":\"location invalid\"}";
                points.Add(new[] { lat, lng });
            }
            using (var conn = new MySqlConnection(connectionString))
            {
                conn.Open();
                if (batch)
                    return "{\"status\":0,\"areas\":[" + string.Join(",", points.Select(p => Component(Lookup(conn, p[0], p[1])))) + "]}";
                var names = Lookup(conn, points[0][0], points[0][1]);
                return "{\"status\":0,\"result\":{\"location\":{\"lng\":" + Num(points[0][1]) + ",\"lat\":" + Num(points[0][0])
                    + "},\"formatted_address\":" + Str(string.Concat(names)) + ",\"addressComponent\":" + Component(names) + "}}";
            }
        }

        /// <summary>
        /// province, city, district, street of the point ("" where no region holds it)
        /// </summary>
        private static string[] Lookup(MySqlConnection conn, double lat, double lng)
        {
            var names = new[] { "", "", "", "" };
            string fullid = null;
            using (var cmd = new MySqlCommand("select fullid from T_Orgs where boundary is not null and ST_Contains(boundary, ST_GeomFromText(@p))", conn))
            {
                cmd.Parameters.AddWithValue("@p", "POINT(" + Num(lng) + " " + Num(lat) + ")");
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        var candidate = reader.IsDBNull(0) ? "" : reader.GetString(0);
                        if (fullid == null || Depth(candidate) > Depth(fullid))
                            fullid = candidate;
                    }
            }
            if (fullid == null)
                return names;
            var ids = fullid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            using (var cmd = new MySqlCommand("select id,text from T_Orgs where id=@id", conn))
            {
                var param = cmd.Parameters.Add("@id", MySqlDbType.Int32);
                for (int i = 0; i < ids.Length && i < names.Length; i++)
                {
                    param.Value = int.Parse(ids[i]);
                    using (var reader = cmd.ExecuteReader())
                        if (reader.Read() && !reader.IsDBNull(1))
                            names[i] = reader.GetString(1);
                }
            }
            return names;
        }

        private static int Depth(string fullid)
        {
            return fullid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        private static string Component(string[] names)
        {
            return "{\"province\":" + Str(names[0]) + ",\"city\":" + Str(names[1]) + ",\"district\":" + Str(names[2]) + ",\"street\":" + Str(names[3]) + "}";
        }

        private static string Num(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Str(string value)
        {
            var sb = new StringBuilder("\"");
            foreach (var c in value ?? "")
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }
}
