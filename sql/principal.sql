-- Banco principal ("miviTro"): os clientes (contratos); database nomeia o banco de cada cliente.
CREATE TABLE cad_cliente (
    id serial PRIMARY KEY,
    nome text,
    cnpj_cpf text,
    data_contrato text,
    email text,
    senha text,
    maximo_usuarios integer NOT NULL DEFAULT 0,
    maximo_computadores integer NOT NULL DEFAULT 0,
    database text,
    habilitado boolean NOT NULL DEFAULT true
);
