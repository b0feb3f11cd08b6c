# Test FTP server on 127.0.0.1 (pyftpdlib): ftpserver.py PORT DIR unix|dos
# User "test" / "secret" and anonymous, both with write rights on DIR. With "dos" the LIST reply
# is in the MS-DOS style ("02-14-17  10:30AM       <DIR>          name").
import os, sys, time
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

class DosFS(AbstractedFS):
    def format_list(self, basedir, listing, ignore_err=True):
        for name in listing:
            path = os.path.join(basedir, name)
            st = os.stat(path)
            stamp = time.strftime("%m-%d-%y  %I:%M%p", time.localtime(st.st_mtime))
            if os.path.isdir(path):
                line = "%s       <DIR>          %s\r\n" % (stamp, name)
            else:
                line = "%s %20d %s\r\n" % (stamp, st.st_size, name)
            yield line.encode("utf8")

port, root, style = int(sys.argv[1]), sys.argv[2], sys.argv[3]
authorizer = DummyAuthorizer()
authorizer.add_user("test", "secret", root, perm="elradfmw")
authorizer.add_anonymous(root, perm="elradfmw")
handler = FTPHandler
handler.authorizer = authorizer
if style == "dos":
    handler.abstracted_fs = DosFS
server = FTPServer(("127.0.0.1", port), handler)
server.serve_forever()
