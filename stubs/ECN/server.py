#!/usr/bin/env python3
"""Stand-in for the ECN web service: a SOAP 1.1 server on 127.0.0.1 for the five operations the
program's proxy (src/pt/jalridor/ws/ECNService.cs) calls.

verinternet answers 1 (the service is there). EncomendaVend, PrecosConcorrencia, ReciboCliente and
VisitasClientesPDA store the document they receive (file nomeFicheiro, the base64-decoded bytes of
ficheiro) in the folder, then answer the count of documents in the folder; VisitasClientesPDA
answers 1, the value its caller takes for success. Anything else gets a SOAP fault.

Usage: python3 server.py [PORT [FOLDER]]   (or env ECN_PORT, ECN_PASTA; 8089, /tmp/mobileenc/ecn/)
Runs in the foreground until killed.
"""
import base64
import binascii
import os
import sys
import xml.etree.ElementTree as ET
from http.server import HTTPServer, BaseHTTPRequestHandler
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
NS = "http://tempuri.org/"
ENVIO = ("EncomendaVend", "PrecosConcorrencia", "ReciboCliente", "VisitasClientesPDA")

PORTA = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("ECN_PORT", "8089"))
PASTA = sys.argv[2] if len(sys.argv) > 2 else os.environ.get("ECN_PASTA", "/tmp/mobileenc/ecn/")


class Falha(Exception):
    pass


def envelope(corpo):
    return ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="%s"><soap:Body>%s</soap:Body></soap:Envelope>' % (SOAP, corpo)).encode("utf-8")


def guarda(args):
    nome = os.path.basename((args.get("nomeFicheiro") or "").strip())
    if not nome or args.get("ficheiro") is None:
        raise Falha("nomeFicheiro e ficheiro são obrigatórios")
    try:
        dados = base64.b64decode(args["ficheiro"], validate=True)
    except binascii.Error:
        raise Falha("ficheiro não é base64")
    with open(os.path.join(PASTA, nome), "wb") as f:
        f.write(dados)
    return len(os.listdir(PASTA))


def responde(op, args):
    if op == "verinternet":
        return 1
    if op in ENVIO:
        total = guarda(args)
        return 1 if op == "VisitasClientesPDA" else total
    raise Falha("operação desconhecida: %s" % op)


class Pedido(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        corpo = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            try:
                body = ET.fromstring(corpo).find("{%s}Body" % SOAP)
            except ET.ParseError:
                body = None
            if body is None or len(body) == 0:
                raise Falha("pedido SOAP inválido")
            pedido = body[0]
            op = pedido.tag.split("}")[-1]
            args = {f.tag.split("}")[-1]: (f.text or "") for f in pedido}
            r = responde(op, args)
            self.envia(200, '<%sResponse xmlns="%s"><%sResult>%d</%sResult></%sResponse>' % (op, NS, op, r, op, op))
        except Falha as e:
            self.envia(500, '<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring><detail/></soap:Fault>'
                       % escape(str(e)))

    def envia(self, estado, corpo):
        dados = envelope(corpo)
        self.send_response(estado)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(dados)))
        self.end_headers()
        self.wfile.write(dados)


if __name__ == "__main__":
    os.makedirs(PASTA, exist_ok=True)
    HTTPServer(("127.0.0.1", PORTA), Pedido).serve_forever()
