#!/usr/bin/env python3
# Stand-in for the central Microsoft SQL Server that formExportaEncomendas sends the export to
# (src/formexportaencomendas.cs, CheckSQL and ExportaSQL): a TDS listener on 127.0.0.1 that lets
# System.Data.SqlClient log in without encryption and runs its SQL batches, sp_executesql requests and
# transaction requests on an SQLite file holding the central PDA_* tables.
# Start: python3 stubs/SqlServer/server.py [port] [db file]
#        (or env TDS_PORT, TDS_DB; defaults 14330 and /tmp/mobileenc/central.db). Runs in the foreground.
import datetime
import itertools
import os
import socketserver
import sqlite3
import struct
import sys

TABELAS = {
    'PDA_Servico': 'comando ntext',
    'PDA_Encomendas': 'enviadoecn varchar(1), vendedor varchar(2), data varchar(10), horapedido varchar(8), '
                      'cliente varchar(10), produto varchar(15), produtodescricao varchar(50), quantidade money, '
                      'preco money, desconto1 money, desconto2 money, desconto3 money, quantidadebonus money, '
                      'obslinha text, obsgeral text, dataparaentrega varchar(10), promocao varchar(2)',
    'PDA_concorrencia': 'vendedor varchar(2), data varchar(10), produto varchar(15), concorrente varchar(50), '
                        'preco money, observa varchar(50), guid varchar(40), utilizador varchar(2), datasys datetime',
    'PDA_visitas': 'vendedor varchar(2), cliente varchar(10), data varchar(10), hora varchar(5), '
                   'utilizador varchar(2), datasys datetime',
    'PDA_Recibos': 'enviadoecn varchar(1), vendedor varchar(2), cliente varchar(10), rectipo varchar(3), '
                   'recnumero varchar(8), recdata varchar(10), doctipo varchar(3), docnumero varchar(8), '
                   'docdata varchar(10), docvalor money, pagacomo varchar(1), creditotipo varchar(3), '
                   'creditonumero varchar(8), creditodata varchar(10)',
    'PDA_ProdutosInventarioRecolha': 'vendedor varchar(2), quantidade money, produto nchar(15), armazem nchar(3), '
                                     'localizacao nchar(5), lote nchar(10), estacao nchar(1), sexo nchar(1), '
                                     'referencia nchar(10), modelo nchar(10), cor nchar(10), tamanho nchar(5), '
                                     'comprimento nchar(5), fornecedor nchar(10)',
    'PDA_ProdutosEnviar': 'ParaCriar int, codigo nchar(15), descricao nchar(50), situacao nchar(1), grupo nchar(35), '
                          'familia nchar(35), subfamilia nchar(35), unidade nchar(3), ivaincluido nchar(1), '
                          'taxaiva money, precovenda1 money, precovenda2 money, precovenda3 money, precovenda4 money, '
                          'precovenda5 money, precovenda6 money, precovenda7 money, UltPrecoCusto money, '
                          'UltPrecoCompra money, PrecoMedioCusto money, Desconto1 money, Desconto2 money, '
                          'Desconto3 money, Lote nchar(1), ValorImposto money, QtyConverteEtiquetas money, '
                          'Vendedor varchar(2)',
}
# Declared type and table of each column name, for the types of result columns.
DECLARADOS = {}
for _t, _cols in TABELAS.items():
    for _c in _cols.split(', '):
        _nome, _tipo = _c.split(' ')
        DECLARADOS[_nome.lower()] = (_tipo.split('(')[0], _t)

COLACAO = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS (code page 1252)
CODEPAGE = 'cp1252'
TRANSACOES = itertools.count(1)


def bvarchar(s):
    e = s.encode('utf-16-le')
    return bytes([len(e) // 2]) + e


def usvarchar(s):
    e = s.encode('utf-16-le')
    return struct.pack('<H', len(e) // 2) + e


def bvarbyte(b):
    return bytes([len(b)]) + b


def envchange(tipo, novo, antigo):
    corpo = bytes([tipo]) + novo + antigo
    return b'\xE3' + struct.pack('<H', len(corpo)) + corpo


def done(token, status, curcmd, linhas):
    return bytes([token]) + struct.pack('<HHQ', status, curcmd, linhas)


def erro(mensagem):
    corpo = struct.pack('<iBB', 50000, 1, 16) + usvarchar(mensagem) + bvarchar('central') + bvarchar('') + \
        struct.pack('<i', 1)
    return b'\xAA' + struct.pack('<H', len(corpo)) + corpo


class Parametros(dict):
    """Parameter names match without regard to case, as in SQL Server."""
    def __getitem__(self, nome):
        return dict.__getitem__(self, nome.lower())


def ler_valor(d, p):
    """Reads one RPC parameter (TYPE_INFO and value) at p; returns (value, next position)."""
    tipo = d[p]
    p += 1
    if tipo in (0x26, 0x6D, 0x6E):  # INTN, FLTN, MONEYN
        n = d[p + 1]
        b = d[p + 2:p + 2 + n]
        p += 2 + n
        if n == 0:
            return None, p
        if tipo == 0x26:
            return int.from_bytes(b, 'little', signed=n > 1), p
        if tipo == 0x6D:
            return struct.unpack('<f' if n == 4 else '<d', b)[0], p
        if n == 4:
            return struct.unpack('<i', b)[0] / 10000.0, p
        alto, baixo = struct.unpack('<iI', b)
        return ((alto << 32) | baixo) / 10000.0, p
    if tipo in (0xE7, 0xEF, 0xA7, 0xAF):  # NVARCHAR, NCHAR, BIGVARCHAR, BIGCHAR
        cod = 'utf-16-le' if tipo in (0xE7, 0xEF) else CODEPAGE
        (maximo,) = struct.unpack_from('<H', d, p)
        p += 7  # max length, collation
        if maximo == 0xFFFF:  # (max) types: partially length-prefixed
            (total,) = struct.unpack_from('<Q', d, p)
            p += 8
            if total == 0xFFFFFFFFFFFFFFFF:
                return None, p
            partes = []
            while True:
                (n,) = struct.unpack_from('<I', d, p)
                p += 4
                if n == 0:
                    return b''.join(partes).decode(cod), p
                partes.append(d[p:p + n])
                p += n
        (n,) = struct.unpack_from('<H', d, p)
        p += 2
        if n == 0xFFFF:
            return None, p
        return d[p:p + n].decode(cod), p + n
    if tipo in (0x63, 0x23):  # NTEXT, TEXT
        p += 9  # max length, collation
        (n,) = struct.unpack_from('<i', d, p)
        p += 4
        if n == -1:
            return None, p
        return d[p:p + n].decode('utf-16-le' if tipo == 0x63 else CODEPAGE), p + n
    raise ValueError('Tipo de parâmetro não suportado: 0x%02X' % tipo)


def tipo_coluna(nome, valores):
    decl, tabela = DECLARADOS.get(nome.lower(), ('', ''))
    v = [x for x in valores if x is not None]
    if all(isinstance(x, str) for x in v):
        if decl in ('ntext', 'text') or any(len(x) > 4000 for x in v):
            return 'ntext', tabela
        return 'nvarchar', tabela
    if all(isinstance(x, int) for x in v) and decl != 'money':
        return ('int' if decl == 'int' and all(-2 ** 31 <= x < 2 ** 31 for x in v) else 'bigint'), tabela
    if all(isinstance(x, (int, float)) for x in v):
        return ('money' if decl == 'money' else 'float'), tabela
    if all(isinstance(x, bytes) for x in v):
        return 'varbinary', tabela
    return 'nvarchar', tabela


TIPO_INFO = {
    'nvarchar': b'\xE7' + struct.pack('<H', 8000) + COLACAO,
    'int': b'\x26\x04', 'bigint': b'\x26\x08', 'money': b'\x6E\x08', 'float': b'\x6D\x08',
    'varbinary': b'\xA5' + struct.pack('<H', 8000),
}


def valor_coluna(tipo, v):
    if tipo == 'ntext':
        if v is None:
            return b'\x00'
        e = str(v).encode('utf-16-le')
        return b'\x10' + bytes(16) + bytes(8) + struct.pack('<i', len(e)) + e
    if tipo in ('nvarchar', 'varbinary'):
        if v is None:
            return b'\xFF\xFF'
        e = v if tipo == 'varbinary' else str(v).encode('utf-16-le')
        return struct.pack('<H', len(e)) + e
    if v is None:
        return b'\x00'
    if tipo == 'int':
        return b'\x04' + struct.pack('<i', v)
    if tipo == 'bigint':
        return b'\x08' + struct.pack('<q', v)
    if tipo == 'float':
        return b'\x08' + struct.pack('<d', v)
    m = int(round(v * 10000))
    return b'\x08' + struct.pack('<iI', m >> 32, m & 0xFFFFFFFF)


def resultado(descricao, linhas):
    colunas = [d[0] for d in descricao]
    tipos = [tipo_coluna(c, [l[i] for l in linhas]) for i, c in enumerate(colunas)]
    meta = b'\x81' + struct.pack('<H', len(colunas))
    for c, (t, tabela) in zip(colunas, tipos):
        meta += struct.pack('<IH', 0, 0x0001)
        if t == 'ntext':
            meta += b'\x63' + struct.pack('<i', 0x7FFFFFFF) + COLACAO + b'\x01' + usvarchar(tabela or 'tabela')
        else:
            meta += TIPO_INFO[t]
        meta += bvarchar(c)
    corpo = b''.join(b'\xD1' + b''.join(valor_coluna(t, v) for (t, _), v in zip(tipos, l)) for l in linhas)
    return meta + corpo


class Sessao(socketserver.BaseRequestHandler):
    def handle(self):
        self.tamanho = 4096
        self.pacote = 1
        self.db = None
        self.transacao = b''
        try:
            while True:
                tipo, dados = self.ler_mensagem()
                if tipo is None:
                    break
                if tipo == 0x12:
                    self.prelogin()
                elif tipo == 0x10:
                    self.login(dados)
                elif tipo == 0x01:
                    (h,) = struct.unpack_from('<I', dados, 0)
                    self.enviar(self.executar(dados[h:].decode('utf-16-le'), {}, False))
                elif tipo == 0x03:
                    self.rpc(dados)
                elif tipo == 0x0E:
                    self.gestor_transacoes(dados)
        except (ConnectionError, OSError):
            pass
        finally:
            if self.db is not None:
                self.db.close()

    def receber(self, n):
        b = b''
        while len(b) < n:
            parte = self.request.recv(n - len(b))
            if not parte:
                raise ConnectionError()
            b += parte
        return b

    def ler_mensagem(self):
        dados = b''
        while True:
            try:
                cab = self.receber(8)
            except ConnectionError:
                return None, None
            tipo, status, tamanho = struct.unpack('>BBH', cab[:4])
            dados += self.receber(tamanho - 8)
            if status & 0x01:
                return tipo, dados

    def enviar(self, dados):
        maximo = self.tamanho - 8
        partes = [dados[i:i + maximo] for i in range(0, len(dados), maximo)] or [b'']
        for i, parte in enumerate(partes):
            status = 0x01 if i == len(partes) - 1 else 0x00
            self.request.sendall(struct.pack('>BBHHBB', 0x04, status, len(parte) + 8, 51, self.pacote, 0) + parte)
            self.pacote = (self.pacote + 1) % 256

    def prelogin(self):
        # VERSION, ENCRYPTION = not supported, INSTOPT = no instance, MARS = off
        opcoes = [(0x00, bytes([16, 0, 0x03, 0xE8, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x04, b'\x00')]
        pos = 5 * len(opcoes) + 1
        cab, corpo = b'', b''
        for token, valor in opcoes:
            cab += struct.pack('>BHH', token, pos + len(corpo), len(valor))
            corpo += valor
        self.enviar(cab + b'\xFF' + corpo)

    def login(self, d):
        versao, tamanho = struct.unpack_from('<II', d, 4)
        off, n = struct.unpack_from('<HH', d, 36 + 4 * 8)  # ibDatabase, cchDatabase
        base = d[off:off + 2 * n].decode('utf-16-le') or 'master'
        self.db = sqlite3.connect(BASE, isolation_level=None, timeout=10)
        self.db.create_function('getdate', 0, lambda: datetime.datetime.now().isoformat(' ', 'milliseconds'))
        tamanho = tamanho or 4096
        self.enviar(envchange(1, bvarchar(base), bvarchar('master')) +
                    envchange(7, bvarbyte(COLACAO), bvarbyte(b'')) +
                    envchange(4, bvarchar(str(tamanho)), bvarchar('4096')) +
                    self.loginack(versao) + done(0xFD, 0, 0, 0))
        self.tamanho = tamanho

    @staticmethod
    def loginack(versao):
        corpo = b'\x01' + struct.pack('>I', versao) + bvarchar('Microsoft SQL Server') + bytes([16, 0, 0x03, 0xE8])
        return b'\xAD' + struct.pack('<H', len(corpo)) + corpo

    def executar(self, sql, parametros, rpc):
        try:
            cur = self.db.execute(sql, Parametros(parametros))
            if cur.description is not None:
                linhas = cur.fetchall()
                saida = resultado(cur.description, linhas)
                fim = (0x0010, 0xC1, len(linhas))
            else:
                saida = b''
                fim = (0x0010, 0, max(cur.rowcount, 0))
        except sqlite3.Error as e:
            return erro(str(e)) + done(0xFE if rpc else 0xFD, 0x0002, 0, 0)
        if rpc:
            return saida + done(0xFF, 0x0001 | fim[0], fim[1], fim[2]) + b'\x79' + struct.pack('<i', 0) + \
                done(0xFE, 0, 0, 0)
        return saida + done(0xFD, *fim)

    def rpc(self, d):
        (p,) = struct.unpack_from('<I', d, 0)
        (n,) = struct.unpack_from('<H', d, p)
        p += 2
        if n == 0xFFFF:
            (proc,) = struct.unpack_from('<H', d, p)
            nome = 'sp_executesql' if proc == 10 else str(proc)
            p += 2
        else:
            nome = d[p:p + 2 * n].decode('utf-16-le')
            p += 2 * n
        p += 2  # option flags
        valores = []
        try:
            while p < len(d) and d[p] not in (0x80, 0xFF):
                n = d[p]
                nomepar = d[p + 1:p + 1 + 2 * n].decode('utf-16-le')
                valor, p = ler_valor(d, p + 2 + 2 * n)  # name, status flags
                valores.append((nomepar, valor))
        except ValueError as e:
            self.enviar(erro(str(e)) + done(0xFE, 0x0002, 0, 0))
            return
        if nome.lower() != 'sp_executesql' or not valores:
            self.enviar(erro('Procedimento não suportado: ' + nome) + done(0xFE, 0x0002, 0, 0))
            return
        # @stmt, @params (declarations, not needed by SQLite), then the values by name
        parametros = {k.lstrip('@').lower(): v for k, v in valores[2:]}
        self.enviar(self.executar(valores[0][1], parametros, True))

    def gestor_transacoes(self, d):
        (h,) = struct.unpack_from('<I', d, 0)
        (pedido,) = struct.unpack_from('<H', d, h)
        try:
            if pedido == 5:  # TM_BEGIN_XACT
                self.db.execute('BEGIN')
                self.transacao = struct.pack('<Q', next(TRANSACOES))
                env = envchange(8, bvarbyte(self.transacao), bvarbyte(b''))
            elif pedido in (7, 8):  # TM_COMMIT_XACT, TM_ROLLBACK_XACT
                self.db.execute('COMMIT' if pedido == 7 else 'ROLLBACK')
                env = envchange(9 if pedido == 7 else 10, bvarbyte(b''), bvarbyte(self.transacao))
                self.transacao = b''
            else:
                raise ValueError('Pedido de transacção não suportado: %d' % pedido)
        except (sqlite3.Error, ValueError) as e:
            self.enviar(erro(str(e)) + done(0xFD, 0x0002, 0, 0))
            return
        self.enviar(env + done(0xFD, 0, 0, 0))


class Servidor(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    PORTA = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get('TDS_PORT', '14330'))
    BASE = sys.argv[2] if len(sys.argv) > 2 else os.environ.get('TDS_DB', '/tmp/mobileenc/central.db')
    os.makedirs(os.path.dirname(os.path.abspath(BASE)), exist_ok=True)
    with sqlite3.connect(BASE) as criar:
        for tabela, colunas in TABELAS.items():
            criar.execute('CREATE TABLE IF NOT EXISTS %s (%s)' % (tabela, colunas))
    criar.close()
    with Servidor(('127.0.0.1', PORTA), Sessao) as servidor:
        print('SQL Server stand-in on 127.0.0.1:%d, database %s' % (PORTA, BASE), flush=True)
        servidor.serve_forever()
