using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace GARVIVEX.Web.Tests
{
    /// <summary>
    /// The request a controller sees in the tests: form fields, uploaded files and the signed-in name.
    /// </summary>
    class FakeRequest : HttpRequestBase
    {
        private readonly NameValueCollection form;
        private readonly FakeFiles files;
        public FakeRequest(NameValueCollection form, FakeFiles files) { this.form = form; this.files = files; }
        public override NameValueCollection Form { get { return form; } }
        public override HttpFileCollectionBase Files { get { return files; } }
        /// <summary>
        /// A new empty collection is returned on every read, so anything written to it is lost.
        /// </summary>
        public override NameValueCollection QueryString { get { return new NameValueCollection(); } }
    }

    class FakeFile : HttpPostedFileBase
    {
        private readonly string name;
        private readonly Stream stream;
        /// <summary>
        /// The data is wrapped once and the same stream is returned on every read, so a second
        /// reader starts where the first one stopped.
        /// </summary>
        public FakeFile(string name, byte[] data) { this.name = name; stream = new MemoryStream(data); }
        public override string FileName { get { return name; } }
        public override Stream InputStream { get { return stream; } }
        public override int ContentLength { get { return (int)stream.Length; } }
    }

    class FakeFiles : HttpFileCollectionBase
    {
        private readonly List<HttpPostedFileBase> list = new List<HttpPostedFileBase>();
        public void Add(HttpPostedFileBase f) { list.Add(f); }
        public override int Count { get { return list.Count; } }
        public override HttpPostedFileBase this[int index] { get { return list[index]; } }
    }

    class FakeContext : HttpContextBase
    {
        private readonly FakeRequest request;
        private IPrincipal user;
        public FakeContext(FakeRequest request, string userName)
        {
            this.request = request;
            // A null token becomes an empty name, and GenericIdentity reports IsAuthenticated as
            // false for an empty name, which is how a request with no sign-in is modelled. The
            // principal gets no roles.
            user = new GenericPrincipal(new GenericIdentity(userName ?? string.Empty), new string[0]);
        }
        public override HttpRequestBase Request { get { return request; } }
        public override IPrincipal User { get { return user; } set { user = value; } }
    }

    static class ControllerSetup
    {
        /// <summary>
        /// Gives the controller a request with these form fields (and files), signed in under token (null: not signed in).
        /// </summary>
        public static T With<T>(this T controller, NameValueCollection form, string token = null, FakeFiles files = null) where T : Controller
        {
            // Missing files are replaced by an empty FakeFiles so that Request.Files is never
            // null. The RouteData is empty because the tests call action methods directly.
            var ctx = new FakeContext(new FakeRequest(form, files ?? new FakeFiles()), token);
            controller.ControllerContext = new ControllerContext(ctx, new RouteData(), controller);
            return controller;
        }
    }
}
