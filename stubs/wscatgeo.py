#!/usr/bin/env python3
# Stand-in for INEGI's wscatgeo service (https://gaia.inegi.org.mx/wscatgeo/), which these machines can't reach.
# Serves, on 127.0.0.1 only, the states (mgee) and municipalities (mgem) of a JSON catalogue, shaped as
# src/INEGI_DAL/Models/RootObject.cs. Usage: python3 stubs/wscatgeo.py [PORT] [CATALOGUE]
# (port 8089 and stubs/wscatgeo.json by default).
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

PUERTO = int(sys.argv[1]) if len(sys.argv) > 1 else 8089
ARCHIVO = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "wscatgeo.json")
with open(ARCHIVO, encoding="utf-8") as f:
    CATALOGO = json.load(f)


def datos(partes):
    """The datos for the path's parts below /wscatgeo/, or None where a key is unknown."""
    if not partes or partes[0] not in ("mgee", "mgem"):
        return None
    tabla, args = partes[0], partes[1:]
    if len(args) == 2 and args[0] == "buscar":
        campo = "nom_agee" if tabla == "mgee" else "nom_agem"
        return [d for d in CATALOGO[tabla] if args[1].lower() in d[campo].lower()]
    if tabla == "mgee":
        if not args:
            return CATALOGO["mgee"]
        return next((d for d in CATALOGO["mgee"] if len(args) == 1 and d["cve_agee"] == args[0]), None)
    if len(args) not in (1, 2) or not any(d["cve_agee"] == args[0] for d in CATALOGO["mgee"]):
        return None
    lista = [d for d in CATALOGO["mgem"] if d["cve_agee"] == args[0] and args[1:] in ([], [d["cve_agem"]])]
    return lista if lista or len(args) == 1 else None


class Manejador(BaseHTTPRequestHandler):
    def do_GET(self):
        partes = [unquote(p) for p in self.path.split("?")[0].strip("/").split("/")]
        resultado = datos(partes[1:]) if partes[0] == "wscatgeo" else None
        cuenta = 0 if resultado is None else len(resultado) if isinstance(resultado, list) else 1
        cuerpo = json.dumps({"datos": resultado, "metadatos": {"Fuente_informacion_estadistica": "Stand-in for INEGI's wscatgeo"},
                             "numReg": cuenta}, ensure_ascii=False).encode("utf-8")
        self.send_response(404 if resultado is None else 200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(cuerpo)))
        self.end_headers()
        self.wfile.write(cuerpo)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PUERTO), Manejador).serve_forever()
