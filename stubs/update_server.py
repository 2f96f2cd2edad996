#!/usr/bin/env python3
"""update_server.py - stands in for the update server (UpdateServer in Config/AppConfig.xml).

The client (KnVersion KnVersionRequest) POSTs {'product':..,'version':..} to
<UpdateServer>/UpgradeService.asmx/VerifyVersion and reads a KnVersionResult JSON answer; the
updater (KnVersionUpdate) then downloads each file's `address` with GET. This server:
  - answers VerifyVersion from the manifest stubs/update/manifest.json: the versions listed
    there that are newer than the client's, oldest first (status "201"), or status "200" when the
    client is up to date; `minVersion` is sent (and blocks the client's login) only while the
    client's version is below the manifest's minVersion, else it is "";
    relative file addresses in the manifest are answered as absolute URLs on this server;
  - serves every other GET as a plain static file from stubs/update/ (e.g. files/2.4.0.0/...).
The newest version is the highest `version` in the manifest's `data`.

Start:  python3 stubs/update_server.py [--port 8090] [--root stubs/update]   (binds 127.0.0.1)
"""
import argparse
import json
import os
import posixpath
import urllib.parse
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer


def version_key(text):
    """'2.4.0.0' -> (2, 4, 0, 0); parts that are not numbers count as 0."""
    return tuple(int(p) if p.isdigit() else 0 for p in (text or '').strip().split('.'))


def parse_request(body):
    """The client sends "{'product':'KNClient','version':'2.3.0.0'}" (single quotes)."""
    text = body.decode('utf-8', 'replace').strip()
    try:
        return json.loads(text.replace("'", '"'))
    except ValueError:
        form = urllib.parse.parse_qs(text)
        return {k: v[0] for k, v in form.items()}


def verify_version(manifest, product, version, base_url):
    if not product or not version:
        return {'status': '400', 'msg': '请求缺少产品或版本号', 'data': [], 'minVersion': ''}
    if product != manifest.get('product'):
        return {'status': '404', 'msg': '未知产品 ' + product, 'data': [], 'minVersion': ''}
    current = version_key(version)
    newer = [dict(v) for v in manifest.get('data', []) if version_key(v.get('version')) > current]
    newer.sort(key=lambda v: version_key(v.get('version')))
    for v in newer:
        if v.get('updateVersionAddress'):
            v['updateVersionAddress'] = urllib.parse.urljoin(base_url, v['updateVersionAddress'])
        actions = [dict(a) for a in v.get('actionDescription') or []]
        for a in actions:
            if a.get('address'):
                a['address'] = urllib.parse.urljoin(base_url, a['address'])
        v['actionDescription'] = actions
    min_version = manifest.get('minVersion') or ''
    blocked = min_version if min_version and current < version_key(min_version) else ''
    if newer:
        return {'status': '201', 'msg': '检测到新版本 ' + newer[-1]['version'], 'data': newer, 'minVersion': blocked}
    return {'status': '200', 'msg': '当前已是最新版本', 'data': [], 'minVersion': blocked}


class Handler(SimpleHTTPRequestHandler):
    root = '.'

    def translate_path(self, path):
        # Static files come from the served folder only.
        path = posixpath.normpath(urllib.parse.unquote(path.split('?', 1)[0].split('#', 1)[0]))
        parts = [p for p in path.split('/') if p and p not in ('.', '..')]
        return os.path.join(self.root, *parts)

    def do_POST(self):
        route = urllib.parse.urlparse(self.path).path.rstrip('/').lower()
        if not route.endswith('/upgradeservice.asmx/verifyversion'):
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        request = parse_request(body)
        with open(os.path.join(self.root, 'manifest.json'), encoding='utf-8') as f:
            manifest = json.load(f)
        base_url = 'http://%s/' % (self.headers.get('Host') or '%s:%d' % self.server.server_address[:2])
        answer = json.dumps(verify_version(manifest, request.get('product'), request.get('version'), base_url),
                            ensure_ascii=False).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    parser = argparse.ArgumentParser(description='update server stand-in')
    parser.add_argument('--port', type=int, default=8090)
    parser.add_argument('--root', default=os.path.join(here, 'update'))
    args = parser.parse_args()
    Handler.root = os.path.abspath(args.root)
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    print('update server on http://127.0.0.1:%d/ serving %s' % (args.port, Handler.root), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
